/*
 * Records speech while the user holds a button, sends the recording to a server endpoint along
 * with the chosen language code, and shows the returned text, which can then be cleared, copied or
 * shared. The page is its own binding context, so every property setter raises PropertyChanged to
 * refresh the XAML bindings. The language choice is saved in SecureStorage and restored in the
 * constructor, falling back to en-US. StartRecordVoice and StopRecordVoice coordinate through
 * IsRecording and RecordingNumber: press starts, release stops, and a 15-second timer stops a
 * recording unless a newer one has started. OnDisappearing ends any recording state and releases
 * the recorder.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Toast;
using Plugin.Toast.Abstractions;
using artificialintelligence.CommandHelpers;
using artificialintelligence.Models;
using artificialintelligence.Services;
using MvvmHelpers;

namespace artificialintelligence.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeechToText : ContentPage
    {

        #region Variable Declarations
        private double _TopPadding;
        /// <summary>
        /// Copied once from App.gTopPadding in the constructor; the notifying setter lets bindings
        /// on this page pick up the value.
        /// </summary>
        public double TopPadding
        {
            get { return _TopPadding; }
            set
            {
                _TopPadding = value;
                OnPropertyChanged("TopPadding");
            }
        }

        private double _BottomPadding;
        /// <summary>
        /// Copied once from App.gBottomPadding in the constructor.
        /// </summary>
        public double BottomPadding
        {
            get { return _BottomPadding; }
            set
            {
                _BottomPadding = value;
                OnPropertyChanged("BottomPadding");
            }
        }

        private double _NavBarHeight;
        /// <summary>
        /// Copied once from App.gNavBarHeight in the constructor.
        /// </summary>
        public double NavBarHeight
        {
            get { return _NavBarHeight; }
            set
            {
                _NavBarHeight = value;
                OnPropertyChanged("NavBarHeight");
            }
        }
        private ModelSizes _Sizes = new ModelSizes();
        /// <summary>
        /// The backing field starts as a new instance, so bindings see a non-null object even
        /// though nothing here assigns the property.
        /// </summary>
        public ModelSizes Sizes
        {
            get { return _Sizes; }
            set
            {
                _Sizes = value;
                OnPropertyChanged("Sizes");
            }
        }
        private IAsyncCommand _BackCommand;
        /// <summary>
        /// Each command property is assigned once in the constructor, where it is wrapped around
        /// the matching private async method.
        /// </summary>
        public IAsyncCommand BackCommand
        {
            get { return _BackCommand; }
            set
            {
                _BackCommand = value;
                OnPropertyChanged("BackCommand");
            }
        }
        private IAsyncCommand _StartRecordCommand;
        /// <summary>
        /// Runs the same method as the press handler Button_Pressed, so recording can be started by
        /// either path.
        /// </summary>
        public IAsyncCommand StartRecordCommand
        {
            get { return _StartRecordCommand; }
            set
            {
                _StartRecordCommand = value;
                OnPropertyChanged("StartRecordCommand");
            }
        }
        private IAsyncCommand _StopRecordCommand;
        /// <summary>
        /// Runs the same method as Button_Released; a second stop is harmless because
        /// StopRecordVoice checks IsRecording.
        /// </summary>
        public IAsyncCommand StopRecordCommand
        {
            get { return _StopRecordCommand; }
            set
            {
                _StopRecordCommand = value;
                OnPropertyChanged("StopRecordCommand");
            }
        }
        private IAsyncCommand _ClearCommand;
        public IAsyncCommand ClearCommand
        {
            get { return _ClearCommand; }
            set
            {
                _ClearCommand = value;
                OnPropertyChanged("ClearCommand");
            }
        }
        private IAsyncCommand _CopyCommand;
        public IAsyncCommand CopyCommand
        {
            get { return _CopyCommand; }
            set
            {
                _CopyCommand = value;
                OnPropertyChanged("CopyCommand");
            }
        }
        private IAsyncCommand _ShareCommand;
        public IAsyncCommand ShareCommand
        {
            get { return _ShareCommand; }
            set
            {
                _ShareCommand = value;
                OnPropertyChanged("ShareCommand");
            }
        }
        private IAsyncCommand _SelectLangCommand;
        public IAsyncCommand SelectLangCommand
        {
            get { return _SelectLangCommand; }
            set
            {
                _SelectLangCommand = value;
                OnPropertyChanged("SelectLangCommand");
            }
        }
        private IAsyncCommand _HideLangCommand;
        public IAsyncCommand HideLangCommand
        {
            get { return _HideLangCommand; }
            set
            {
                _HideLangCommand = value;
                OnPropertyChanged("HideLangCommand");
            }
        }
        private string _TranslatedText;
        /// <summary>
        /// Holds the recognized text returned by the server, but also any exception message caught
        /// during recorder setup, recording or the server call, so it can show an error instead of
        /// a transcript.
        /// </summary>
        public string TranslatedText
        {
            get { return _TranslatedText; }
            set
            {
                _TranslatedText = value;
                OnPropertyChanged("TranslatedText");
            }
        }
        private string _MicText;
        /// <summary>
        /// Status prompt that moves from the idle hint to "Talk Now" while recording, then
        /// "Translating" during the server call, and back to the idle hint.
        /// </summary>
        public string MicText
        {
            get { return _MicText; }
            set
            {
                _MicText = value;
                OnPropertyChanged("MicText");
            }
        }
        private bool _MicEnabled;
        /// <summary>
        /// False only between stopping a recording and finishing the server call; true at all other
        /// times.
        /// </summary>
        public bool MicEnabled
        {
            get { return _MicEnabled; }
            set
            {
                _MicEnabled = value;
                OnPropertyChanged("MicEnabled");
            }
        }
        private string _MicColor;
        /// <summary>
        /// Set to "LightGray" while recording and "White" otherwise.
        /// </summary>
        public string MicColor
        {
            get { return _MicColor; }
            set
            {
                _MicColor = value;
                OnPropertyChanged("MicColor");
            }
        }

        private string _LangCode;
        /// <summary>
        /// Sent as the lang query parameter of the speech request and stored under the key
        /// "SpeechTextLangCode"; it is always set together with Language.
        /// </summary>
        public string LangCode
        {
            get { return _LangCode; }
            set
            {
                _LangCode = value;
                OnPropertyChanged("LangCode");
            }
        }
        private string _Language;
        /// <summary>
        /// Display name paired with LangCode and stored under "SpeechTextLanguage"; if either
        /// stored value is missing, both are reset to the en-US pair.
        /// </summary>
        public string Language
        {
            get { return _Language; }
            set
            {
                _Language = value;
                OnPropertyChanged("Language");
            }
        }
        private ObservableRangeCollection<ModelLangCodes> _LangListItems = new ObservableRangeCollection<ModelLangCodes>();
        /// <summary>
        /// Filled once by BuildLanguages during construction and shown by langlistview.
        /// </summary>
        public ObservableRangeCollection<ModelLangCodes> LangListItems
        {
            get { return _LangListItems; }
            set
            {
                _LangListItems = value;
                OnPropertyChanged("LangListItems");
            }
        }
        /// <summary>
        /// Resolved through DependencyService in the constructor; StartRecording, StopRecording and
        /// ReleaseRecorder are the only calls made on it.
        /// </summary>
        private IAudioRecorder AudioRecorder;

        /// <summary>
        /// True from a successful start until the first stop; StopRecordVoice clears it before
        /// doing anything else, so later stops for the same recording do nothing.
        /// </summary>
        public bool IsRecording = false;
        /// <summary>
        /// Incremented on every start, and each start keeps its own value so its 15-second timer
        /// stops only its own recording. Example: start #1 at 0 s, release at 3 s, start #2 at 5 s;
        /// at 15 s timer #1 sees 1 != 2 and skips, and timer #2 stops recording #2 at 20 s.
        /// </summary>
        private int RecordingNumber = 0;

        #endregion

        #region Constructor
        public SpeechToText()
        {
            InitializeComponent();
            // The BindingContext is set before any property is assigned, so the notifications from
            // the assignments below reach the bindings.
            BindingContext = this;
            TopPadding = App.gTopPadding;
            NavBarHeight = App.gNavBarHeight;
            BottomPadding = App.gBottomPadding;
            BackCommand = new AsyncCommand(Back);
            StartRecordCommand = new AsyncCommand(StartRecordVoice);
            StopRecordCommand = new AsyncCommand(StopRecordVoice);
            ClearCommand = new AsyncCommand(ClearTheText);
            CopyCommand = new AsyncCommand(CopyTheText);
            ShareCommand = new AsyncCommand(ShareTheText);
            SelectLangCommand = new AsyncCommand(ShowLangPickerView);
            HideLangCommand = new AsyncCommand(HideLangPickerView);
            busyimage.Source = App.BusyImageSource;
            threedotsimage.Source = App.ThreeDotsImageSource;
            MicEnabled = true;
            MicColor = "White";
            MicText = "Press and Hold the Mic to record the voice";
            // The list is filled before the saved choice is read; the two steps are otherwise
            // independent.
            BuildLanguages();
            // The .Result calls block until SecureStorage answers; any failure, wrapped in an
            // AggregateException, is swallowed and leaves the values empty, which triggers the
            // default below.
            try
            {
                LangCode = SecureStorage.GetAsync("SpeechTextLangCode").Result;
                Language = SecureStorage.GetAsync("SpeechTextLanguage").Result;
            }
            catch (Exception)
            {

            }
            // Both values are reset together, even if only one is missing, so the code and its
            // display name always match.
            if (string.IsNullOrEmpty(LangCode) || string.IsNullOrEmpty(Language))
            {
                LangCode = "en-US";
                Language = "English (United States)";
            }
            // If resolving the recorder throws, the message appears in the output text area
            // instead of failing page construction.
            try
            {
                AudioRecorder = DependencyService.Get<IAudioRecorder>();
            }
            catch (Exception e)
            {
                TranslatedText = e.Message;
            }
            langlistview.SelectionChanged += Langlistview_SelectionChanged;
            // Logs a page-open event with the active language code as a parameter.
            DependencyService.Get<IFirebaseLogEvent>().LogEvent(App.gSpeechToTextEvent, LangCode, "");
        }
        #endregion

        #region Lang List View functions
        /// <summary>
        /// The overlay is made visible before the scale-up animation runs, so the growth can be
        /// seen.
        /// </summary>
        private async Task ShowLangPickerView()
        {
            langpickerview.IsVisible = true;
            await langpickerframe.ScaleTo(1);
        }
        /// <summary>
        /// Runs in the reverse order of ShowLangPickerView: the frame shrinks to zero first and is
        /// hidden only after the animation completes.
        /// </summary>
        private async Task HideLangPickerView()
        {
            await langpickerframe.ScaleTo(0);
            langpickerview.IsVisible = false;
        }
        /// <summary>
        /// Takes the code and name from the selected ModelLangCodes item, saves both so the
        /// constructor restores them next time, then closes the picker. It is async void because it
        /// is an event handler.
        /// </summary>
        private async void Langlistview_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var selecteditem = langlistview.SelectedItem as ModelLangCodes;
            LangCode = selecteditem.Code;
            Language = selecteditem.Lang;
            await SecureStorage.SetAsync("SpeechTextLangCode", LangCode);
            await SecureStorage.SetAsync("SpeechTextLanguage", Language);
            await HideLangPickerView();
        }
        #endregion

        #region Button functions
        /// <summary>
        /// The one-millisecond delay is the only awaited work; the text is then set to empty, not
        /// null.
        /// </summary>
        private async Task ClearTheText()
        {
            await Task.Delay(1);
            TranslatedText = string.Empty;
        }
        /// <summary>
        /// Copies whatever text is current and always shows a short toast with fixed background and
        /// text colors.
        /// </summary>
        private async Task CopyTheText()
        {
            await Clipboard.SetTextAsync(TranslatedText);
            CrossToastPopUp.Current.ShowCustomToast("Text is copied to the clipboard", "#EAECEE", "#1C2833", ToastLength.Short);
        }
        /// <summary>
        /// Returns early on null or empty text, so the share sheet opens only when there is
        /// something to share.
        /// </summary>
        private async Task ShareTheText()
        {
            if (string.IsNullOrEmpty(TranslatedText))
                return;
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = TranslatedText,
                Title = "Translated Text"
            });
        }

        #endregion

        #region Voice recording
        /// <summary>
        /// The press and release handlers simply forward to the same methods used by
        /// StartRecordCommand and StopRecordCommand.
        /// </summary>
        private async void Button_Pressed(object sender, EventArgs e)
        {
            await StartRecordVoice();
        }

        private async void Button_Released(object sender, EventArgs e)
        {
            await StopRecordVoice();
        }
        /// <summary>
        /// If the microphone permission is not granted, it is requested and the method returns
        /// without recording, so the user must press again after granting. Otherwise it marks the
        /// recording as active, updates the mic visuals, starts the recorder and then waits 15
        /// seconds as a length cap.
        /// </summary>
        private async Task StartRecordVoice()
        {
            await Task.Delay(1);
            var astatus = await Permissions.CheckStatusAsync<Permissions.Microphone>();
            if (astatus != PermissionStatus.Granted)
            {
                await Permissions.RequestAsync<Permissions.Microphone>();
                return;
            }
            IsRecording = true;
            // The local copy identifies this particular recording for the timeout check below.
            var recording = ++RecordingNumber;
            MicColor = "LightGray";
            threedotsimage.IsVisible = true;
            MicText = "Talk Now";
            try
            {
                // A failure to start only shows its message; IsRecording stays true, so the later
                // stop still runs its usual path.
                AudioRecorder.StartRecording();
            }
            catch (Exception e)
            {
                TranslatedText = e.Message;
            }
            // This wait caps a recording at 15 seconds when the release event never arrives.
            await Task.Delay(15000);
            // The recording is stopped only if no newer recording has started since; if the user
            // already released, IsRecording is false and the stop does nothing.
            if (recording == RecordingNumber)
                await StopRecordVoice();
        }
        /// <summary>
        /// Does real work only while IsRecording is true. It clears that flag first, so a
        /// concurrent timer or release call skips, then gets the recording, sends it with the
        /// language and restores the idle UI whether the request succeeded or threw.
        /// </summary>
        private async Task StopRecordVoice()
        {
            await Task.Delay(1);
            if (IsRecording)
            {
                IsRecording = false;
                MicText = "Translating";
                threedotsimage.IsVisible = false;
                MicEnabled = false;
                busyimage.IsVisible = true;
                try
                {
                    // The recorder returns the recording as a string; an empty or null result
                    // skips the server call and leaves the existing text unchanged.
                    var recordedaudio = AudioRecorder.StopRecording();
                    if (!string.IsNullOrEmpty(recordedaudio))
                    {
                        // Builds the request URL as App.SpeechToTextUrl plus "?lang=" plus the
                        // code; with en-US it ends in "?lang=en-US".
                        var resulttext = await App.serverConnection.getDataFromServer(App.SpeechToTextUrl + "?lang=" + LangCode, recordedaudio);
                        // An empty reply keeps the previous text instead of blanking it; a
                        // non-empty reply is trimmed of surrounding whitespace.
                        if (resulttext != "")
                        {
                            TranslatedText = resulttext.Trim();
                        }
                    }
                }
                catch (Exception e)
                {
                    TranslatedText = e.Message;
                }
                // These resets sit after the try/catch, so the mic is re-enabled even when the
                // request throws.
                MicEnabled = true;
                MicColor = "White";
                busyimage.IsVisible = false;
                MicText = "Press and Hold the Mic to record the voice";
            }
        }
        #endregion


        /// <summary>
        /// Pops this page from the Shell navigation stack.
        /// </summary>
        private async Task Back()
        {
            await Shell.Current.Navigation.PopAsync();
        }
        /// <summary>
        /// Clearing IsRecording here makes a still-pending 15-second timer skip the server call
        /// when it fires, and the recorder is released after the flag is cleared.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsRecording = false;
            AudioRecorder.ReleaseRecorder();
        }


        /// <summary>
        /// Builds the fixed list of language code and display name pairs that the picker offers; it
        /// includes the en-US pair used as the default.
        /// </summary>
        private void BuildLanguages()
        {
            ObservableRangeCollection<ModelLangCodes> templist = new ObservableRangeCollection<ModelLangCodes>
            {
                new ModelLangCodes { Code = "ar-AE", Lang = "Arabic (United Arab Emirates)" },
                new ModelLangCodes { Code = "ar-BH", Lang = "Arabic (Bahrain)" },
                new ModelLangCodes { Code = "ar-DZ", Lang = "Arabic (Algeria)" },
                new ModelLangCodes { Code = "ar-EG", Lang = "Arabic (Egypt)" },
                new ModelLangCodes { Code = "ar-IL", Lang = "Arabic (Israel)" },
                new ModelLangCodes { Code = "ar-IQ", Lang = "Arabic (Iraq)" },
                new ModelLangCodes { Code = "ar-JO", Lang = "Arabic (Jordan)" },
                new ModelLangCodes { Code = "ar-KW", Lang = "Arabic (Kuwait)" },
                new ModelLangCodes { Code = "ar-LB", Lang = "Arabic (Lebanon)" },
                new ModelLangCodes { Code = "ar-MA", Lang = "Arabic (Morocco)" },
                new ModelLangCodes { Code = "ar-OM", Lang = "Arabic (Oman)" },
                new ModelLangCodes { Code = "ar-PS", Lang = "Arabic (State of Palestine)" },
                new ModelLangCodes { Code = "ar-QA", Lang = "Arabic (Qatar)" },
                new ModelLangCodes { Code = "ar-SA", Lang = "Arabic (Saudi Arabia)" },
                new ModelLangCodes { Code = "ar-TN", Lang = "Arabic (Tunisia)" },
                new ModelLangCodes { Code = "de-DE", Lang = "German (Germany)" },
                new ModelLangCodes { Code = "en-AU", Lang = "English (Australia)" },
                new ModelLangCodes { Code = "en-CA", Lang = "English (Canada)" },
                new ModelLangCodes { Code = "en-GB", Lang = "English (United Kingdom)" },
                new ModelLangCodes { Code = "en-GH", Lang = "English (Ghana)" },
                new ModelLangCodes { Code = "en-IE", Lang = "English (Ireland)" },
                new ModelLangCodes { Code = "en-IN", Lang = "English (India)" },
                new ModelLangCodes { Code = "en-KE", Lang = "English (Kenya)" },
                new ModelLangCodes { Code = "en-NG", Lang = "English (Nigeria)" },
                new ModelLangCodes { Code = "en-NZ", Lang = "English (New Zealand)" },
                new ModelLangCodes { Code = "en-PH", Lang = "English (Philippines)" },
                new ModelLangCodes { Code = "en-SG", Lang = "English (Singapore)" },
                new ModelLangCodes { Code = "en-TZ", Lang = "English (Tanzania)" },
                new ModelLangCodes { Code = "en-US", Lang = "English (United States)" },
                new ModelLangCodes { Code = "en-ZA", Lang = "English (South Africa)" },
                new ModelLangCodes { Code = "es-AR", Lang = "Spanish (Argentina)" },
                new ModelLangCodes { Code = "es-BO", Lang = "Spanish (Bolivia)" },
                new ModelLangCodes { Code = "es-CL", Lang = "Spanish (Chile)" },
                new ModelLangCodes { Code = "es-CO", Lang = "Spanish (Colombia)" },
                new ModelLangCodes { Code = "es-CR", Lang = "Spanish (Costa Rica)" },
                new ModelLangCodes { Code = "es-DO", Lang = "Spanish (Dominican Republic)" },
                new ModelLangCodes { Code = "es-EC", Lang = "Spanish (Ecuador)" },
                new ModelLangCodes { Code = "es-ES", Lang = "Spanish (Spain)" },
                new ModelLangCodes { Code = "es-GT", Lang = "Spanish (Guatemala)" },
                new ModelLangCodes { Code = "es-HN", Lang = "Spanish (Honduras)" },
                new ModelLangCodes { Code = "es-MX", Lang = "Spanish (Mexico)" },
                new ModelLangCodes { Code = "es-NI", Lang = "Spanish (Nicaragua)" },
                new ModelLangCodes { Code = "es-PA", Lang = "Spanish (Panama)" },
                new ModelLangCodes { Code = "es-PE", Lang = "Spanish (Peru)" },
                new ModelLangCodes { Code = "es-PR", Lang = "Spanish (Puerto Rico)" },
                new ModelLangCodes { Code = "es-PY", Lang = "Spanish (Paraguay)" },
                new ModelLangCodes { Code = "es-SV", Lang = "Spanish (El Salvador)" },
                new ModelLangCodes { Code = "es-US", Lang = "Spanish (United States)" },
                new ModelLangCodes { Code = "es-UY", Lang = "Spanish (Uruguay)" },
                new ModelLangCodes { Code = "es-VE", Lang = "Spanish (Venezuela)" },
                new ModelLangCodes { Code = "fr-CA", Lang = "French (Canada)" },
                new ModelLangCodes { Code = "fr-FR", Lang = "French (France)" },
                new ModelLangCodes { Code = "it-IT", Lang = "Italian (Italy)" },
                new ModelLangCodes { Code = "ja-JP", Lang = "Japanese (Japan)" },
                new ModelLangCodes { Code = "ko-KR", Lang = "Korean (South Korea)" },
                new ModelLangCodes { Code = "nl-NL", Lang = "Dutch (Netherlands)" },
                new ModelLangCodes { Code = "nl-BE", Lang = "Dutch (Belgium)" },
                new ModelLangCodes { Code = "pl-PL", Lang = "Polish (Poland)" },
                new ModelLangCodes { Code = "pt-BR", Lang = "Portuguese (Brazil)" },
                new ModelLangCodes { Code = "ru-RU", Lang = "Russian (Russia)" },
                new ModelLangCodes { Code = "th-TH", Lang = "Thai (Thailand)" },
                new ModelLangCodes { Code = "tr-TR", Lang = "Turkish (Turkey)" },
                new ModelLangCodes { Code = "cmn-Hans-CN", Lang = "Chinese, Mandarin (Simplified, China)" },
                new ModelLangCodes { Code = "yue-Hant-HK", Lang = "Chinese, Cantonese (Traditional, Hong Kong)" },
                new ModelLangCodes { Code = "cmn-Hant-TW", Lang = "Chinese, Mandarin (Traditional, Taiwan)" },

                new ModelLangCodes { Code = "bg-BG", Lang = "Bulgarian (Bulgaria)" },
                new ModelLangCodes { Code = "ca-ES", Lang = "Catalan (Spain)" },
                new ModelLangCodes { Code = "cs-CZ", Lang = "Czech (Czech Republic)" },
                new ModelLangCodes { Code = "da-DK", Lang = "Danish (Denmark)" },
                new ModelLangCodes { Code = "el-GR", Lang = "Greek (Greece)" },
                new ModelLangCodes { Code = "fi-FI", Lang = "Finnish (Finland)" },
                new ModelLangCodes { Code = "he-IL", Lang = "Hebrew (Israel)" },
                new ModelLangCodes { Code = "hi-IN", Lang = "Hindi (India)" },
                new ModelLangCodes { Code = "hr-HR", Lang = "Croatian (Croatia)" },
                new ModelLangCodes { Code = "hu-HU", Lang = "Hungarian (Hungary)" },
                new ModelLangCodes { Code = "id-ID", Lang = "Indonesian (Indonesia)" },
                new ModelLangCodes { Code = "lt-LT", Lang = "Lithuanian (Lithuania)" },
                new ModelLangCodes { Code = "lv-LV", Lang = "Latvian (Latvia)" },
                new ModelLangCodes { Code = "nb-NO", Lang = "Norwegian Bokmål (Norway)" },
                new ModelLangCodes { Code = "pt-PT", Lang = "Portuguese (Portugal)" },
                new ModelLangCodes { Code = "ro-RO", Lang = "Romanian (Romania)" },
                new ModelLangCodes { Code = "sk-SK", Lang = "Slovak (Slovakia)" },
                new ModelLangCodes { Code = "sl-SI", Lang = "Slovenian (Slovenia)" },
                new ModelLangCodes { Code = "sr-RS", Lang = "Serbian (Serbia)" },
                new ModelLangCodes { Code = "sv-SE", Lang = "Swedish (Sweden)" },
                new ModelLangCodes { Code = "uk-UA", Lang = "Ukrainian (Ukraine)" },
                new ModelLangCodes { Code = "vi-VN", Lang = "Vietnamese (Vietnam)" },

                new ModelLangCodes { Code = "af-ZA", Lang = "Afrikaans (South Africa)" },
                new ModelLangCodes { Code = "am-ET", Lang = "Amharic (Ethiopia)" },
                new ModelLangCodes { Code = "az-AZ", Lang = "Azerbaijani (Azerbaijan)" },
                new ModelLangCodes { Code = "bn-BD", Lang = "Bengali (Bangladesh)" },
                new ModelLangCodes { Code = "bn-IN", Lang = "Bengali (India)" },
                new ModelLangCodes { Code = "et-EE", Lang = "Estonian (Estonia)" },
                new ModelLangCodes { Code = "eu-ES", Lang = "Basque (Spain)" },
                new ModelLangCodes { Code = "fa-IR", Lang = "Persian (Iran)" },
                new ModelLangCodes { Code = "fil-PH", Lang = "Filipino (Philippines)" },
                new ModelLangCodes { Code = "gl-ES", Lang = "Galician (Spain)" },
                new ModelLangCodes { Code = "gu-IN", Lang = "Gujarati (India)" },
                new ModelLangCodes { Code = "hy-AM", Lang = "Armenian (Armenia)" },
                new ModelLangCodes { Code = "is-IS", Lang = "Icelandic (Iceland)" },
                new ModelLangCodes { Code = "jv-ID", Lang = "Javanese (Indonesia)" },
                new ModelLangCodes { Code = "ka-GE", Lang = "Georgian (Georgia)" },
                new ModelLangCodes { Code = "km-KH", Lang = "Khmer (Cambodia)" },
                new ModelLangCodes { Code = "kn-IN", Lang = "Kannada (India)" },
                new ModelLangCodes { Code = "lo-LA", Lang = "Lao (Laos)" },
                new ModelLangCodes { Code = "mk-MK", Lang = "Macedonian (North Macedonia)" },
                new ModelLangCodes { Code = "ml-IN", Lang = "Malayalam (India)" },
                new ModelLangCodes { Code = "mn-MN", Lang = "Mongolian (Mongolia)" },
                new ModelLangCodes { Code = "mr-IN", Lang = "Marathi (India)" },
                new ModelLangCodes { Code = "ms-MY", Lang = "Malay (Malaysia)" },
                new ModelLangCodes { Code = "my-MM", Lang = "Burmese (Myanmar)" },
                new ModelLangCodes { Code = "ne-NP", Lang = "Nepali (Nepal)" },
                new ModelLangCodes { Code = "pa-guru-IN", Lang = "Punjabi (Gurmukhi, India)" },
                new ModelLangCodes { Code = "si-LK", Lang = "Sinhala (Sri Lanka)" },
                new ModelLangCodes { Code = "sq-AL", Lang = "Albanian (Albania)" },
                new ModelLangCodes { Code = "su-ID", Lang = "Sundanese (Indonesia)" },
                new ModelLangCodes { Code = "sw-KE", Lang = "Swahili (Kenya)" },
                new ModelLangCodes { Code = "sw-TZ", Lang = "Swahili (Tanzania)" },
                new ModelLangCodes { Code = "ta-IN", Lang = "Tamil (India)" },
                new ModelLangCodes { Code = "ta-LK", Lang = "Tamil (Sri Lanka)" },
                new ModelLangCodes { Code = "ta-MY", Lang = "Tamil (Malaysia)" },
                new ModelLangCodes { Code = "ta-SG", Lang = "Tamil (Singapore)" },
                new ModelLangCodes { Code = "te-IN", Lang = "Telugu (India)" },
                new ModelLangCodes { Code = "ur-IN", Lang = "Urdu (India)" },
                new ModelLangCodes { Code = "ur-PK", Lang = "Urdu (Pakistan)" },
                new ModelLangCodes { Code = "uz-UZ", Lang = "Uzbek (Uzbekistan)" },
                new ModelLangCodes { Code = "zu-ZA", Lang = "Zulu (South Africa)" }
        };
            // AddRange from MvvmHelpers with the Add action inserts all items and raises a single
            // collection-changed notification, not one per item.
            LangListItems.AddRange(templist, NotifyCollectionChangedAction.Add);
        }

    }

}
