/*
 * Main page that serves as its own binding context: its properties raise change notifications, and
 * the views bound to them read values and async commands straight from the page. The commands fall
 * into two groups. Menu commands slide and fade a fly-out in and out, and rate, contact and
 * subscription actions then toggle the fly-out again. The four feature commands first await
 * App.subscriptionFunctions.IsAlreadySubscribed() and then route through Shell either to
 * SubscriptionPage or to the feature's page. Layout padding and bar height are copied from
 * App-level globals on every size allocation.
 */
using System;
using Xamarin.Forms;
using artificialintelligence.CommandHelpers;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Threading.Tasks;
using artificialintelligence.Services;
using Plugin.InAppBilling;

namespace artificialintelligence.Views
{
    public partial class MainPage : ContentPage
    {
        #region Public Fields

        /// <summary>
        /// Backing fields for the four feature command properties below; assigning these fields
        /// directly skips the property-changed notification.
        /// </summary>
        public IAsyncCommand _OCRCommand;
        public IAsyncCommand _SpeechToTextCommand;
        public IAsyncCommand _TextToSpeechCommand;
        public IAsyncCommand _TranslationCommand;

        /// <summary>
        /// True while the fly-out is open or opening; ToggleFlyOut flips it before the animation
        /// starts, so a toggle during an animation already sees the new state.
        /// </summary>
        public bool IsFlyOutVisible;
        #endregion

        #region Constructor

        public MainPage()
        {
            InitializeComponent();

            // Binding to the page itself lets the bound views resolve the properties and commands
            // declared in this class.
            this.BindingContext = this;

            FlyOutCommand = new AsyncCommand(ToggleFlyOut);
            RateTheAppCommand = new AsyncCommand(RateTheApp);
            ContactUsCommand = new AsyncCommand(ContactUs);
            SubscriptionCommand = new AsyncCommand(GoToSubscription);
            OCRCommand = new AsyncCommand(GoToOCRPage);
            SpeechToTextCommand = new AsyncCommand(GoToSpeechToText);
            TextToSpeechCommand = new AsyncCommand(GoToTextToSpeech);
            TranslationCommand = new AsyncCommand(GoToTranslation);

            // Starts the menu in its closed position, 75% of the window width off the left edge,
            // matching the closing target in ToggleFlyOut (width 400 gives -300); it reads
            // App.gWindowWidth at construction time.
            this.menugrid.TranslationX = -(App.gWindowWidth * .75);
            // Initial status text; nothing in this class changes it afterwards.
            SubscriptionStatus = "Not Subscribed";
        }

        #endregion

        #region Properties

        private double _TopPadding;
        public double TopPadding
        {
            get => _TopPadding;
            set
            {
                _TopPadding = value;
                OnPropertyChanged(nameof(TopPadding));
            }
        }

        private double _BottomPadding;
        public double BottomPadding
        {
            get => _BottomPadding;
            set
            {
                _BottomPadding = value;
                OnPropertyChanged(nameof(BottomPadding));
            }
        }

        private double _NavBarHeight;
        public double NavBarHeight
        {
            get => _NavBarHeight;
            set
            {
                _NavBarHeight = value;
                OnPropertyChanged(nameof(NavBarHeight));
            }
        }

        /// <summary>
        /// Initialized eagerly, so bindings that reach into Sizes find an object rather than null
        /// before any assignment.
        /// </summary>
        private Models.ModelSizes _Sizes = new Models.ModelSizes();
        public Models.ModelSizes Sizes
        {
            get => _Sizes;
            set
            {
                _Sizes = value;
                OnPropertyChanged(nameof(Sizes));
            }
        }

        private string _SubscriptionStatus;
        public string SubscriptionStatus
        {
            get => _SubscriptionStatus;
            set
            {
                _SubscriptionStatus = value;
                OnPropertyChanged(nameof(SubscriptionStatus));
            }
        }

        private IAsyncCommand _FlyOutCommand;
        public IAsyncCommand FlyOutCommand
        {
            get => _FlyOutCommand;
            set
            {
                _FlyOutCommand = value;
                OnPropertyChanged(nameof(FlyOutCommand));
            }
        }

        private IAsyncCommand _RateTheAppCommand;
        public IAsyncCommand RateTheAppCommand
        {
            get => _RateTheAppCommand;
            set
            {
                _RateTheAppCommand = value;
                OnPropertyChanged(nameof(RateTheAppCommand));
            }
        }

        private IAsyncCommand _ContactUsCommand;
        public IAsyncCommand ContactUsCommand
        {
            get => _ContactUsCommand;
            set
            {
                _ContactUsCommand = value;
                OnPropertyChanged(nameof(ContactUsCommand));
            }
        }

        private IAsyncCommand _SubscriptionCommand;
        public IAsyncCommand SubscriptionCommand
        {
            get => _SubscriptionCommand;
            set
            {
                _SubscriptionCommand = value;
                OnPropertyChanged(nameof(SubscriptionCommand));
            }
        }

        public IAsyncCommand OCRCommand
        {
            get => _OCRCommand;
            set
            {
                _OCRCommand = value;
                OnPropertyChanged(nameof(OCRCommand));
            }
        }

        public IAsyncCommand SpeechToTextCommand
        {
            get => _SpeechToTextCommand;
            set
            {
                _SpeechToTextCommand = value;
                OnPropertyChanged(nameof(SpeechToTextCommand));
            }
        }

        public IAsyncCommand TextToSpeechCommand
        {
            get => _TextToSpeechCommand;
            set
            {
                _TextToSpeechCommand = value;
                OnPropertyChanged(nameof(TextToSpeechCommand));
            }
        }

        public IAsyncCommand TranslationCommand
        {
            get => _TranslationCommand;
            set
            {
                _TranslationCommand = value;
                OnPropertyChanged(nameof(TranslationCommand));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs on each layout pass and re-copies the App-level values; every setter raises a
        /// notification even when the value is unchanged.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            TopPadding = App.gTopPadding;
            NavBarHeight = App.gNavBarHeight;
            BottomPadding = App.gBottomPadding;
        }

        async Task ToggleFlyOut()
        {
            await Task.Delay(1);
            
            // Closing path: the slide back to the off-screen offset and the fade to transparent
            // run in parallel for 250 ms each.
            if (IsFlyOutVisible)
            {
                IsFlyOutVisible = false;
                await Task.WhenAll(this.menugrid.TranslateTo(-(App.gWindowWidth * .75), this.menugrid.Y, 250, Easing.Linear), 
                                   this.menulayout.FadeTo(0, 250, Easing.Linear));
                // The wrapper is hidden only after both animations finish, so the menu stays
                // visible while it slides out.
                this.menulayoutwrapper.IsVisible = false;
               
            }
            else
            {
                IsFlyOutVisible = true;
                // Opening path: the wrapper must be visible before the fade-in, or the animation
                // would play on a hidden element.
                this.menulayoutwrapper.IsVisible = true;
                await Task.WhenAll(this.menulayout.FadeTo(1, 250, Easing.Linear), 
                                   this.menugrid.TranslateTo(0, this.menugrid.Y, 250, Easing.Linear));
            }
            
        }

        async Task RateTheApp()
        {
            await Task.Delay(1);
            // Resolves the platform's IRateTheApp implementation through DependencyService and
            // passes it the store id string.
            DependencyService.Get<IRateTheApp>().Rate("YOUR_APP_STORE_ID");
            
            // Toggles rather than explicitly closes, so it closes the menu only when invoked from
            // the open fly-out.
            await this.ToggleFlyOut();
        }

        async Task ContactUs()
        {
            await Task.Delay(1);
            // The compose sheet is pre-addressed to this single recipient, with no subject or
            // body.
            var recipients = new List<string>()  { "support@contact.example" };
            try
            {
                var message = new EmailMessage
                {
                    To = recipients,

                };
                // Every exception from composing, including an unsupported feature, is swallowed,
                // so the fly-out toggle below still runs.
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (Exception)
            {
            }
            await this.ToggleFlyOut();
        }

        async Task GoToOCRPage()
        {
            // Unsubscribed users are routed to SubscriptionPage instead of the feature; unlike the
            // menu actions, these feature commands leave the fly-out state untouched.
            if (!await App.subscriptionFunctions.IsAlreadySubscribed())
            {
                await Shell.Current.GoToAsync($"SubscriptionPage");
            }
            else
            {
                await Shell.Current.GoToAsync($"OCRPage");
            }
        }

        async Task GoToSpeechToText()
        {
            // Same subscription gate as the OCR command, routing to the SpeechToText route once
            // the check passes.
            if (!await App.subscriptionFunctions.IsAlreadySubscribed())
            {
                await Shell.Current.GoToAsync($"SubscriptionPage");
            }
            else
            {
                await Shell.Current.GoToAsync($"SpeechToText");
            }
        }
        async Task GoToTextToSpeech()
        {
            // Same subscription gate, routing to the TextToSpeech route once the check passes.
            if (!await App.subscriptionFunctions.IsAlreadySubscribed())
            {
                await Shell.Current.GoToAsync($"SubscriptionPage");
            }
            else
            {
                await Shell.Current.GoToAsync($"TextToSpeech");
            }
        }

        async Task GoToTranslation()
        {
            if (!await App.subscriptionFunctions.IsAlreadySubscribed())
            {
                await Shell.Current.GoToAsync($"SubscriptionPage");
            }
            else
            {
                // Clears the shared App text and image state before opening the translation page,
                // so it does not receive values left by an earlier flow.
                App.OriginalText = string.Empty;
                App.ImageBytes = null;
                await Shell.Current.GoToAsync($"TranslationPage");
            }
        }

        async Task GoToSubscription()
        {
            // No subscription check here; navigation completes before the fly-out is toggled.
            await Shell.Current.GoToAsync($"SubscriptionPage");
            await this.ToggleFlyOut();
        }
        #endregion
    }
}
