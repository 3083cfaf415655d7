/*
 * Runs a subscription screen that binds to its own properties: safe-area padding copied from App
 * globals, layout sizes, and commands for going back, opening the terms and store pages, and
 * buying a subscription. On construction it starts loading the subscription text and the current
 * subscription status through App.subscriptionFunctions, and logs an analytics event. Both the
 * load and the purchase write the shared App.IsSubscribed flag. They then flip a pair of
 * visibility flags so that either the subscribe layout or the Google Play management layout is
 * shown. A successful purchase also pops the page off the navigation stack.
 */
using artificialintelligence.Models;
using artificialintelligence.Services;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace artificialintelligence.Views
{
    public partial class SubscriptionPage : ContentPage
    {
        #region "Variables & Properties"


        /// <summary>
        /// Each setter raises OnPropertyChanged with a hard-coded name, so that string must match
        /// the property name exactly or the bound view will not refresh.
        /// </summary>
        double _TopPadding;
        public double TopPadding
        {
            set
            {
                _TopPadding = value;
                OnPropertyChanged("TopPadding");
            }
            get
            {
                return _TopPadding;
            }
        }

        double _BottomPadding;
        public double BottomPadding
        {
            set
            {
                _BottomPadding = value;
                OnPropertyChanged("BottomPadding");
            }
            get
            {
                return _BottomPadding;
            }
        }

        double _NavBarHeight;
        public double NavBarHeight
        {
            set
            {
                _NavBarHeight = value;
                OnPropertyChanged("NavBarHeight");
            }
            get
            {
                return _NavBarHeight;
            }
        }

        /// <summary>
        /// Starts as a fresh instance, so bindings read a non-null object until a new value is
        /// assigned.
        /// </summary>
        ModelSizes _Sizes = new ModelSizes();
        public ModelSizes Sizes
        {
            set
            {
                _Sizes = value;
                OnPropertyChanged("Sizes");
            }
            get
            {
                return _Sizes;
            }
        }

        IAsyncCommand _BackCommand;
        public IAsyncCommand BackCommand
        {
            set
            {
                _BackCommand = value;
                OnPropertyChanged("BackCommand");
            }
            get
            {
                return _BackCommand;
            }
        }

        IAsyncCommand _GooglePlaySubsctiptionCommand;
        public IAsyncCommand GooglePlaySubsctiptionCommand
        {
            set
            {
                _GooglePlaySubsctiptionCommand = value;
                OnPropertyChanged("GooglePlaySubsctiptionCommand");
            }
            get
            {
                return _GooglePlaySubsctiptionCommand;
            }
        }

        IAsyncCommand _MonthlySubscriptionCommand;
        public IAsyncCommand MonthlySubscriptionCommand
        {
            set
            {
                _MonthlySubscriptionCommand = value;
                OnPropertyChanged("MonthlySubscriptionCommand");
            }
            get
            {
                return _MonthlySubscriptionCommand;
            }
        }

        IAsyncCommand _GetSubscriptionDetailsCommand;
        public IAsyncCommand GetSubscriptionDetailsCommand
        {
            set
            {
                _GetSubscriptionDetailsCommand = value;
                OnPropertyChanged("GetSubscriptionDetailsCommand");
            }
            get
            {
                return _GetSubscriptionDetailsCommand;
            }
        }

        IAsyncCommand _TermsAndConditionsCommand;
        public IAsyncCommand TermsAndConditionsCommand
        {
            set
            {
                _TermsAndConditionsCommand = value;
                OnPropertyChanged("TermsAndConditionsCommand");
            }
            get
            {
                return _TermsAndConditionsCommand;
            }
        }

        string _SubscriptionDetails;
        public string SubscriptionDetails
        {
            set
            {
                _SubscriptionDetails = value;
                OnPropertyChanged("SubscriptionDetails");
            }
            get
            {
                return _SubscriptionDetails;
            }
        }

        /// <summary>
        /// This flag and IsGooglePlayLayoutVisible are always assigned together with opposite
        /// values. Both stay false, so neither layout is flagged visible, until
        /// GetSubscriptionDetails or BuySubscription finishes.
        /// </summary>
        bool _IsSubscribeLayoutVisible;
        public bool IsSubscribeLayoutVisible
        {
            set
            {
                _IsSubscribeLayoutVisible = value;
                OnPropertyChanged("IsSubscribeLayoutVisible");
            }
            get
            {
                return _IsSubscribeLayoutVisible;
            }
        }

        bool _IsGooglePlayLayoutVisible;
        public bool IsGooglePlayLayoutVisible
        {
            set
            {
                _IsGooglePlayLayoutVisible = value;
                OnPropertyChanged("IsGooglePlayLayoutVisible");
            }
            get
            {
                return _IsGooglePlayLayoutVisible;
            }
        }
        #endregion

        #region "Constructors"
        public SubscriptionPage()
        {

            InitializeComponent();

            // The page is its own binding context, so the property assignments that follow raise
            // change notifications the XAML bindings receive.
            BindingContext = this;

            //set initial values
            TopPadding = App.gTopPadding;
            NavBarHeight = App.gNavBarHeight;
            BottomPadding = App.gBottomPadding;

            //Command
            BackCommand = new AsyncCommand(Back);
            GooglePlaySubsctiptionCommand = new AsyncCommand(GoToGooglePlaySubsription);
            MonthlySubscriptionCommand = new AsyncCommand(BuySubscription);
            TermsAndConditionsCommand = new AsyncCommand(GoToTermsAndConditions);

            //Command - Get Subscription Details
            GetSubscriptionDetailsCommand = new AsyncCommand(GetSubscriptionDetails);
            // Execute returns void, so the load only starts here and the constructor returns
            // before the details or the status arrive.
            GetSubscriptionDetailsCommand.Execute(null);

            // The two empty strings are passed as the extra arguments of the log call; only the
            // event name carries information.
            DependencyService.Get<IFirebaseLogEvent>().LogEvent(App.gSubscriptionEvent, "", "");
        }
        #endregion

        #region "Methods"
        private async Task Back()
        {
            // Pops the top of the Shell navigation stack, so this page must have been pushed
            // rather than set as a root.
            await Shell.Current.Navigation.PopAsync();
        }

        private async Task GoToTermsAndConditions()
        {
            // SystemPreferred opens the page in the platform's in-app browser where one is
            // available, instead of switching to a separate browser app.
            await Xamarin.Essentials.Browser.OpenAsync("http://norlarel.example/disclaimerMobileApps_new.html", Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
        }

        private async Task GoToGooglePlaySubsription()
        {
            // Opens the store's account subscriptions page, where a subscribed user can manage the
            // subscription.
            await Browser.OpenAsync("https://play.google.com/store/account/subscriptions", Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
        }


        private async Task BuySubscription()
        {
            // After this delay, Purchase is called only once the method has already yielded back
            // to its caller.
            await Task.Delay(1);
            // The result is stored in the app-wide flag, so other code reading App.IsSubscribed
            // sees the new state.
            App.IsSubscribed = await App.subscriptionFunctions.Purchase();

            if (App.IsSubscribed)
            {
                IsSubscribeLayoutVisible = false;
                IsGooglePlayLayoutVisible = true;

                // On success the page closes itself; the layout flags set just above matter only
                // if the page is still shown.
                await Shell.Current.Navigation.PopAsync();
            }
            else
            {
                IsSubscribeLayoutVisible = true;
                IsGooglePlayLayoutVisible = false;
            }
        }

        private async Task GetSubscriptionDetails()
        {
            // The details text is fetched before the status check. The visibility flags change
            // only after both awaits complete, so a failure in either call leaves both layouts
            // hidden.
            SubscriptionDetails = await App.subscriptionFunctions.GetSubscriptionDetails();

            // This overwrites App.IsSubscribed with a fresh status each time the page is built,
            // whatever value it held before.
            App.IsSubscribed = await App.subscriptionFunctions.IsAlreadySubscribed();

            if (App.IsSubscribed)
            {
                IsSubscribeLayoutVisible = false;
                IsGooglePlayLayoutVisible = true;
            }
            else
            {
                IsSubscribeLayoutVisible = true;
                IsGooglePlayLayoutVisible = false;
            }
        }
        #endregion

    }

}
