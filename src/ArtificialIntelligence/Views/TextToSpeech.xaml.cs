/*
 * A page that is its own binding source: it takes typed or pasted text, sends it with a chosen
 * language code to a server, decodes the base64 reply into an mp3 file and plays it through a
 * platform audio player from DependencyService. The constructor wires each command to a private
 * method, restores the last language from SecureStorage (falling back to fr-FR) and hooks the
 * list's selection event. ConverteText writes the file, sets PlayerMaximum from the player's
 * Initialize result, and calls PlayOrPause. PlayOrPause starts a 10 ms timer that copies the
 * player position into PlayerPosition while IsPlaying stays true. OnDisappearing stops and
 * releases the player.
 */
using artificialintelligence.CommandHelpers;
using artificialintelligence.Models;
using artificialintelligence.Services;
using MvvmHelpers;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.EffectsView;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace artificialintelligence.Views
{
    
    public partial class TextToSpeech : ContentPage
    {
        /// <summary>
        /// The three layout values are copied from App in the constructor; like every property
        /// here, the setter raises OnPropertyChanged so XAML bindings refresh.
        /// </summary>
        double _TopPadding;
        public double TopPadding
        {
            get { return _TopPadding; }
            set
            {
                _TopPadding = value;
                OnPropertyChanged(nameof(TopPadding));
            }
        }
        double _BottomPadding;
        public double BottomPadding
        {
            get { return _BottomPadding; }
            set
            {
                _BottomPadding = value;
                OnPropertyChanged(nameof(BottomPadding));
            }
        }

        double _NavBarHeight;
        public double NavBarHeight
        {
            get { return _NavBarHeight; }
            set
            {
                _NavBarHeight = value;
                OnPropertyChanged(nameof(NavBarHeight));
            }
        }

        /// <summary>
        /// Starts as a fresh instance, so bindings to Sizes never see null unless the setter is
        /// given null.
        /// </summary>
        ModelSizes _Sizes = new ModelSizes();
        public ModelSizes Sizes
        {
            get { return _Sizes; }
            set
            {
                _Sizes = value;
                OnPropertyChanged(nameof(Sizes));
            }
        }

        /// <summary>
        /// Filled once by BuildLanguages; the setter only matters if the whole collection is
        /// swapped, since item additions notify through the collection itself.
        /// </summary>
        ObservableRangeCollection<ModelLangCodes> _LangListItems = new ObservableRangeCollection<ModelLangCodes>();
        public ObservableRangeCollection<ModelLangCodes> LangListItems
        {
            get { return _LangListItems; }
            set
            {
                _LangListItems = value;
                OnPropertyChanged(nameof(LangListItems));
            }
        }

        string _OriginalText;
        public string OriginalText
        {
            get { return _OriginalText; }
            set
            {
                _OriginalText = value;
                OnPropertyChanged(nameof(OriginalText));
            }
        }

        string _LangCode;
        public string LangCode
        {
            get { return _LangCode; }
            set
            {
                _LangCode = value;
                OnPropertyChanged(nameof(LangCode));
            }
        }
        string _Language;
        public string Language
        {
            get { return _Language; }
            set
            {
                _Language = value;
                OnPropertyChanged(nameof(Language));
            }
        }

        IAsyncCommand _BackCommand;
        public IAsyncCommand BackCommand
        {
            get
            {
                return _BackCommand;
            }

            set
            {
                _BackCommand = value;
                OnPropertyChanged(nameof(BackCommand));
            }
        }

        IAsyncCommand _ClearCommand;
        public IAsyncCommand ClearCommand
        {
            get
            {
                return _ClearCommand;
            }

            set
            {
                _ClearCommand = value;
                OnPropertyChanged(nameof(ClearCommand));
            }
        }

        IAsyncCommand _PasteCommand;
        public IAsyncCommand PasteCommand
        {
            get
            {
                return _PasteCommand;
            }

            set
            {
                _PasteCommand = value;
                OnPropertyChanged(nameof(PasteCommand));
            }
        }

        IAsyncCommand _CopyCommand;
        public IAsyncCommand CopyCommand
        {
            get
            {
                return _CopyCommand;
            }

            set
            {
                _CopyCommand = value;
                OnPropertyChanged(nameof(CopyCommand));
            }
        }

        IAsyncCommand _ShareCommand;
        public IAsyncCommand ShareCommand
        {
            get
            {
                return _ShareCommand;
            }

            set
            {
                _ShareCommand = value;
                OnPropertyChanged(nameof(ShareCommand));
            }
        }

        IAsyncCommand _PlayCommand;
        public IAsyncCommand PlayCommand
        {
            get
            {
                return _PlayCommand;
            }

            set
            {
                _PlayCommand = value;
                OnPropertyChanged(nameof(PlayCommand));
            }
        }

        IAsyncCommand _ConvertToSpeechCommand;
        public IAsyncCommand ConvertToSpeechCommand
        {
            get
            {
                return _ConvertToSpeechCommand;
            }

            set
            {
                _ConvertToSpeechCommand = value;
                OnPropertyChanged(nameof(ConvertToSpeechCommand));
            }
        }


        IAsyncCommand _SelectLangCommand;
        public IAsyncCommand SelectLangCommand
        {
            get
            {
                return _SelectLangCommand;
            }

            set
            {
                _SelectLangCommand = value;
                OnPropertyChanged(nameof(SelectLangCommand));
            }
        }

        IAsyncCommand _HideLangCommand;
        public IAsyncCommand HideLangCommand
        {
            get
            {
                return _HideLangCommand;
            }

            set
            {
                _HideLangCommand = value;
                OnPropertyChanged(nameof(HideLangCommand));
            }
        }


        /// <summary>
        /// The setter also raises PlayerText because that property is computed from IsPlaying;
        /// without it the play/pause icon would not change. Setting it to false also ends the
        /// position timer started in PlayOrPause on its next tick.
        /// </summary>
        bool _IsPlaying = false;
        public bool IsPlaying
        {
            get
            {
                return _IsPlaying;
            }
            set
            {
                _IsPlaying = value;
                OnPropertyChanged(nameof(IsPlaying));
                OnPropertyChanged(nameof(PlayerText));
            }
        }

        /// <summary>
        /// Written by the timer in PlayOrPause every 10 ms from AudioPlayer.GetPlayerPosition.
        /// </summary>
        int _PlayerPosition = 0;
        public int PlayerPosition
        {
            get
            {
                return _PlayerPosition;
            }
            set
            {
                _PlayerPosition = value;
                OnPropertyChanged(nameof(PlayerPosition));
            }
        }

        /// <summary>
        /// Values of zero or less are ignored. If Initialize returns 0, the previous maximum stays:
        /// 100 by default, or the last clip's value.
        /// </summary>
        double _PlayerMaximum = 100;
        public double PlayerMaximum
        {
            get
            {
                return _PlayerMaximum;
            }
            set
            {
                if (value > 0)
                {
                    _PlayerMaximum = value;
                    OnPropertyChanged(nameof(PlayerMaximum));
                }
            }
        }

        /// <summary>
        /// Returns the name bound as the button's icon text: "pause" while audio plays,
        /// "play_arrow" otherwise.
        /// </summary>
        public string PlayerText
        {
            get
            {
                if (IsPlaying)
                    return "pause";
                else
                    return "play_arrow";
            }
        }



        /// <summary>
        /// Resolved in the constructor and used by ConverteText, PlayOrPause and OnDisappearing.
        /// </summary>
        public IAudioPlayer AudioPlayer;

        /// <summary>
        /// One fixed file in the documents folder, so each conversion overwrites the previous
        /// audio.
        /// </summary>
        private string FilePath;


        public TextToSpeech()
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML use the properties declared above directly.
            BindingContext = this;
            TopPadding = App.gTopPadding;
            NavBarHeight = App.gNavBarHeight;
            BottomPadding = App.gBottomPadding;
            BackCommand = new AsyncCommand(Back);
            PlayCommand = new AsyncCommand(PlayOrPause);
            ConvertToSpeechCommand = new AsyncCommand(ConverteText);
            SelectLangCommand = new AsyncCommand(ShowLangPickerView);
            HideLangCommand = new AsyncCommand(HideLangPickerView);
            ClearCommand = new AsyncCommand(ClearTheText);
            PasteCommand = new AsyncCommand(PasteTheText);
            CopyCommand = new AsyncCommand(CopyTheText);
            ShareCommand = new AsyncCommand(ShareTheText);

            // App holds a single completion command, so the most recently constructed page
            // replaces any earlier handler.
            App.AudioPlayerCompletionCommand = new AsyncCommand(AudioPlayerCompleted);

            busyimage.Source = App.BusyImageSource;

            BuildLanguages();
            try
            {
                // .Result blocks until SecureStorage answers. Any exception is swallowed, leaving
                // the values unset so the default below applies.
                LangCode = SecureStorage.GetAsync("TextSpeechLangCode").Result;
                Language = SecureStorage.GetAsync("TextSpeechLanguage").Result;
            }
            catch (Exception)
            {

            }

            // If either stored value is missing, both are reset together, so the code and its
            // label always describe the same language.
            if (string.IsNullOrEmpty(LangCode) || string.IsNullOrEmpty(Language))
            {
                LangCode = "fr-FR";
                Language = "French (France)";
            }

            var path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            FilePath = System.IO.Path.Combine(path, "TextToSpeech.mp3");
            AudioPlayer = DependencyService.Get<IAudioPlayer>();


            // Subscribed after the stored language is restored, so restoring it here does not
            // trigger saving or hiding the picker.
            langlistview.SelectionChanged += Langlistview_SelectionChanged;

            // The event is logged with the language code that was in effect when the page opened.
            DependencyService.Get<IFirebaseLogEvent>().LogEvent(App.gTextToSpeechEvent, LangCode, "");

        }

        async Task ClearTheText()
        {
            // Task.Delay(1) only gives these methods something to await so they fit AsyncCommand;
            // the work after it runs synchronously.
            await Task.Delay(1);
            OriginalText = string.Empty;
        }
        async Task PasteTheText()
        {
            await Task.Delay(1);
            // Only replaces OriginalText when the clipboard reports text. Otherwise the current
            // text stays and a different toast is shown.
            if (Clipboard.HasText)
            {
                OriginalText = await Clipboard.GetTextAsync();
                Plugin.Toast.CrossToastPopUp.Current.ShowCustomToast("Text from clipboard pasted", "#EAECEE", "#1C2833", Plugin.Toast.Abstractions.ToastLength.Short);
            }
            else
            {
                Plugin.Toast.CrossToastPopUp.Current.ShowCustomToast("There is no text in clipboard", "#EAECEE", "#1C2833", Plugin.Toast.Abstractions.ToastLength.Short);
            }
        }
        async Task CopyTheText()
        {
            // Copies whatever OriginalText holds, including an empty value, and shows the toast
            // regardless.
            await Clipboard.SetTextAsync(OriginalText);
            Plugin.Toast.CrossToastPopUp.Current.ShowCustomToast("Text is copied to the clipboard", "#EAECEE", "#1C2833", Plugin.Toast.Abstractions.ToastLength.Short);
        }
        async Task ShareTheText()
        {
            // Empty or null text returns quietly, with no share sheet and no message.
            if (string.IsNullOrEmpty(OriginalText))
                return;
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = OriginalText,
                Title = "Translated Text"
            });
        }

        /// <summary>
        /// The async void handler takes the list's selected item, saves code and label under
        /// separate keys, and then closes the picker.
        /// </summary>
        private async void Langlistview_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var lang = langlistview.SelectedItem as ModelLangCodes;
            LangCode = lang.Code;
            Language = lang.Lang;
            await SecureStorage.SetAsync("TextSpeechLangCode", LangCode);
            await SecureStorage.SetAsync("TextSpeechLanguage", Language);
            await HideLangPickerView();
        }
        async Task Back()
        {
            await Shell.Current.Navigation.PopAsync();
        }

        async Task ShowLangPickerView()
        {
            // The overlay is made visible before the frame grows to full scale, so the 250 ms
            // animation can be seen.
            langpickerview.IsVisible = true;
            await langpickerframe.ScaleTo(1, 250, Easing.Linear);
        }

        async Task HideLangPickerView()
        {
            // The order is reversed from showing: shrink first, then hide, so the overlay does not
            // vanish mid-animation.
            await langpickerframe.ScaleTo(0, 250, Easing.Linear);
            langpickerview.IsVisible = false;
        }

        async Task ConverteText()
        {
            // Blank text stops here before the busy image is shown or any request is made.
            if (string.IsNullOrEmpty(OriginalText))
            {
                await DisplayAlert("Info!", "Blank text. Nothing to translate. Please enter your text to be translated", "OK");
                return;
            }
            busyimage.IsVisible = true;

            // The language travels as a "lang" query parameter on the URL, and the text is passed
            // as the call's second argument.
            var soundtext = await App.serverConnection.getDataFromServer(App.TextToSpeechUrl + "?lang=" + LangCode, OriginalText);
            if (!string.IsNullOrEmpty(soundtext))
            {
                try
                {
                    // A reply that is not valid base64 throws here. The catch below handles it
                    // with the same message as an empty reply.
                    byte[] soundarray = Convert.FromBase64String(soundtext);
                    System.IO.File.WriteAllBytes(FilePath, soundarray);
                    // Initialize's return value becomes PlayerMaximum, the range for
                    // PlayerPosition, unless it is zero or less.
                    PlayerMaximum = AudioPlayer.Initialize(FilePath);
                    // Forcing false first makes PlayOrPause take its start branch. If an earlier
                    // clip were still marked as playing, the call would pause instead of playing
                    // the new file.
                    IsPlaying = false;
                    await PlayOrPause();
                    // The audio frame is revealed only after playback starts successfully; a
                    // failure before this line leaves it as it was.
                    AudioFrame.IsVisible = true;
                }
                catch (Exception)
                {
                    await DisplayAlert("Info!", "Unable to translate at this time. Please try agian!", "OK");
                }
            }
            else
            {
                await DisplayAlert("Info!", "Unable to translate at this time. Please try agian!", "OK");
            }
            // Reached after the success branch and both failure branches, so the busy image is
            // cleared once the request finishes.
            busyimage.IsVisible = false;

        }
        /// <summary>
        /// Run through App.AudioPlayerCompletionCommand when playback ends. Clearing IsPlaying
        /// resets the icon and lets the position timer stop.
        /// </summary>
        async Task AudioPlayerCompleted()
        {
            await Task.Delay(1);
            IsPlaying = false;
        }
        async Task PlayOrPause()
        {
            await Task.Delay(1);
            // Toggles on the page's IsPlaying flag rather than asking the player, so the flag must
            // stay in step with the player's real state.
            if (IsPlaying)
            {
                IsPlaying = false;
                AudioPlayer.StopPlaying();
            }
            else
            {
                IsPlaying = true;
                AudioPlayer.StartPlaying();
                // Each start creates a new timer. It samples every 10 ms and keeps repeating only
                // while its return value, IsPlaying, is true, so pausing or completion ends it on
                // the next tick.
                Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                {

                    PlayerPosition = AudioPlayer.GetPlayerPosition();
                    return IsPlaying;
                });
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsPlaying is cleared before the player is stopped and released, so the polling timer
            // ends instead of querying a released player.
            IsPlaying = false;
            AudioPlayer.StopPlaying();
            AudioPlayer.ReleasePlayer();
        }


        /// <summary>
        /// Builds the picker's entries as code and display-label pairs. Both cmn-CN and cmn-TW use
        /// the label "Mandarin Chinese", so only the stored code tells them apart.
        /// </summary>
        void BuildLanguages()
        {
            var collectionlangs = new ObservableRangeCollection<ModelLangCodes>
                {
                    new ModelLangCodes {Code = "ar-XA", Lang = "Arabic" },
                    new ModelLangCodes {Code = "bn-IN", Lang = "Bengali (India)" },
                    new ModelLangCodes {Code = "cs-CZ", Lang = "Czech (Czech Republic)" },
                    new ModelLangCodes {Code = "da-DK", Lang = "Danish (Denmark)" },
                    new ModelLangCodes {Code = "nl-NL", Lang = "Dutch (Netherlands)" },
                    new ModelLangCodes {Code = "en-AU", Lang = "English (Australia)" },
                    new ModelLangCodes {Code = "en-IN", Lang = "English (India)" },
                    new ModelLangCodes {Code = "en-GB", Lang = "English (UK)" },
                    new ModelLangCodes {Code = "en-US", Lang = "English (US)" },
                    new ModelLangCodes {Code = "fil-PH", Lang = "Filipino (Philippines)" },
                    new ModelLangCodes {Code = "fi-FI", Lang = "Finnish (Finland)" },
                    new ModelLangCodes {Code = "fr-CA", Lang = "French (Canada)" },
                    new ModelLangCodes {Code = "fr-FR", Lang = "French (France)" },
                    new ModelLangCodes {Code = "de-DE", Lang = "German (Germany)" },
                    new ModelLangCodes {Code = "el-GR", Lang = "Greek (Greece)" },
                    new ModelLangCodes {Code = "gu-IN", Lang = "Gujarati (India)" },
                    new ModelLangCodes {Code = "hi-IN", Lang = "Hindi (India)" },
                    new ModelLangCodes {Code = "hu-HU", Lang = "Hungarian (Hungary)" },
                    new ModelLangCodes {Code = "id-ID", Lang = "Indonesian (Indonesia)" },
                    new ModelLangCodes {Code = "it-IT", Lang = "Italian (Italy)" },
                    new ModelLangCodes {Code = "ja-JP", Lang = "Japanese (Japan)" },
                    new ModelLangCodes {Code = "kn-IN", Lang = "Kannada (India)" },
                    new ModelLangCodes {Code = "ko-KR", Lang = "Korean (South Korea)" },
                    new ModelLangCodes {Code = "ml-IN", Lang = "Malayalam (India)" },
                    new ModelLangCodes {Code = "cmn-CN", Lang = "Mandarin Chinese" },
                    new ModelLangCodes {Code = "cmn-TW", Lang = "Mandarin Chinese" },
                    new ModelLangCodes {Code = "nb-NO", Lang = "Norwegian (Norway)" },
                    new ModelLangCodes {Code = "pl-PL", Lang = "Polish (Poland)" },
                    new ModelLangCodes {Code = "pt-BR", Lang = "Portuguese (Brazil)" },
                    new ModelLangCodes {Code = "pt-PT", Lang = "Portuguese (Portugal)" },
                    new ModelLangCodes {Code = "ru-RU", Lang = "Russian (Russia)" },
                    new ModelLangCodes {Code = "sk-SK", Lang = "Slovak (Slovakia)" },
                    new ModelLangCodes {Code = "es-ES", Lang = "Spanish (Spain)" },
                    new ModelLangCodes {Code = "sv-SE", Lang = "Swedish (Sweden)" },
                    new ModelLangCodes {Code = "ta-IN", Lang = "Tamil (India)" },
                    new ModelLangCodes {Code = "te-IN", Lang = "Telugu (India)" },
                    new ModelLangCodes {Code = "th-TH", Lang = "Thai (Thailand)" },
                    new ModelLangCodes {Code = "tr-TR", Lang = "Turkish (Turkey)" },
                    new ModelLangCodes {Code = "uk-UA", Lang = "Ukrainian (Ukraine)" },
                    new ModelLangCodes {Code = "vi-VN", Lang = "Vietnamese (Vietnam)" },

                    };
            // MvvmHelpers' AddRange with the Add action sends one notification for the whole
            // batch. It is called only from the constructor, and a second call would add duplicate
            // entries.
            LangListItems.AddRange(collectionlangs, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }
    }
}
