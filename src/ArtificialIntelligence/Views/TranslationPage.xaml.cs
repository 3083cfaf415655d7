/*
 * Lets the user translate text typed in, pasted in or passed over as OCR text, into a language
 * picked from a list, by posting it to a translation server. The page is its own binding context,
 * so every public property raises OnPropertyChanged and the XAML binds straight to these
 * properties and to commands built once in the constructor. The constructor restores the last
 * chosen language from secure storage, falling back to Hindi, and shows the image when
 * App.OriginalText and App.ImageBytes are both set. Picking a language in the list view updates
 * LangCode and Language, saves both back to secure storage and fades the picker out. Translate
 * sends OriginalText with LangCode as the tarlang query value and reveals the result frame.
 */
using artificialintelligence.CommandHelpers;
using artificialintelligence.Models;
using artificialintelligence.Services;
using FFImageLoading;
using MvvmHelpers;
using Plugin.Toast;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace artificialintelligence.Views
{
    public partial class TranslationPage : ContentPage
    {
        /// <summary>
        /// Safe-area paddings and nav bar height are copied from App's global values in the
        /// constructor and exposed through bindable properties for the layout.
        /// </summary>
        private double _TopPadding = 0;
        private double _BottomPadding = 0;
        private double _NavBarHeight = 0;
        private ModelSizes _Sizes = new ModelSizes();
        /// <summary>
        /// LangCode and Language form a pair that is always set together. LangCode is the value
        /// sent as tarlang, and Language is the name shown to the user.
        /// </summary>
        private string _LangCode = "";
        private string _Language = "";
        /// <summary>
        /// Filled once by BuildLanguages and used as the picker's item source. The selection
        /// handler reads ModelLangCodes items from it.
        /// </summary>
        private ObservableRangeCollection<ModelLangCodes> _LangListItems = new ObservableRangeCollection<ModelLangCodes>();
        private IAsyncCommand _BackCommand;
        private IAsyncCommand _TranslateCommand;
        /// <summary>
        /// The string-parameter commands take "O" to act on the original text. Any other value,
        /// including null, acts on the translated text, except in PasteTheText, which only pastes
        /// for "O".
        /// </summary>
        private IAsyncCommand<string> _ClearCommand;
        private IAsyncCommand<string> _PasteCommand;
        private IAsyncCommand<string> _CopyCommand;
        private IAsyncCommand<string> _ShareCommand;
        private IAsyncCommand _SelectLangCommand;
        private IAsyncCommand _HideLangCommand;
        /// <summary>
        /// Heading above the original text box: "OCR Text" when the page opens with an image,
        /// otherwise "Enter your text here".
        /// </summary>
        private string _OriginalTitleText = "";
        private string _OriginalText = "";
        private string _TranslatedText = "";

        /// <summary>
        /// Each setter raises OnPropertyChanged so bindings refresh. This works because the page is
        /// its own BindingContext, and ContentPage already implements property-change notification.
        /// </summary>
        public double TopPadding { get => _TopPadding; set { _TopPadding = value; OnPropertyChanged(nameof(TopPadding)); } }
        public double BottomPadding { get => _BottomPadding; set { _BottomPadding = value; OnPropertyChanged(nameof(BottomPadding)); } }
        public double NavBarHeight { get => _NavBarHeight; set { _NavBarHeight = value; OnPropertyChanged(nameof(NavBarHeight)); } }
        public ModelSizes Sizes { get => _Sizes; set { _Sizes = value; OnPropertyChanged(nameof(Sizes)); } }
        public string LangCode { get => _LangCode; set { _LangCode = value; OnPropertyChanged(nameof(LangCode)); } }
        public string Language { get => _Language; set { _Language = value; OnPropertyChanged(nameof(Language)); } }
        public ObservableRangeCollection<ModelLangCodes> LangListItems { get => _LangListItems; set { _LangListItems = value; OnPropertyChanged(nameof(LangListItems)); } }
        public IAsyncCommand BackCommand { get => _BackCommand; set { _BackCommand = value; OnPropertyChanged(nameof(BackCommand)); } }
        public IAsyncCommand TranslateCommand { get => _TranslateCommand; set { _TranslateCommand = value; OnPropertyChanged(nameof(TranslateCommand)); } }
        public IAsyncCommand<string> ClearCommand { get => _ClearCommand; set { _ClearCommand = value; OnPropertyChanged(nameof(ClearCommand)); } }
        public IAsyncCommand<string> PasteCommand { get => _PasteCommand; set { _PasteCommand = value; OnPropertyChanged(nameof(PasteCommand)); } }
        public IAsyncCommand<string> CopyCommand { get => _CopyCommand; set { _CopyCommand = value; OnPropertyChanged(nameof(CopyCommand)); } }
        public IAsyncCommand<string> ShareCommand { get => _ShareCommand; set { _ShareCommand = value; OnPropertyChanged(nameof(ShareCommand)); } }
        public IAsyncCommand SelectLangCommand { get => _SelectLangCommand; set { _SelectLangCommand = value; OnPropertyChanged(nameof(SelectLangCommand)); } }
        public IAsyncCommand HideLangCommand { get => _HideLangCommand; set { _HideLangCommand = value; OnPropertyChanged(nameof(HideLangCommand)); } }
        public string OriginalTitleText { get => _OriginalTitleText; set { _OriginalTitleText = value; OnPropertyChanged(nameof(OriginalTitleText)); } }
        public string OriginalText { get => _OriginalText; set { _OriginalText = value; OnPropertyChanged(nameof(OriginalText)); } }
        public string TranslatedText { get => _TranslatedText; set { _TranslatedText = value; OnPropertyChanged(nameof(TranslatedText)); } }

        public TranslationPage()
        {
            InitializeComponent();
            // Set before the properties below are assigned so their change notifications reach the
            // bindings made in InitializeComponent.
            BindingContext = this;
            this.TopPadding = App.gTopPadding;
            this.NavBarHeight = App.gNavBarHeight;
            this.BottomPadding = App.gBottomPadding;
            // Commands are created once here. The setters notify the view, so replacing a command
            // later would also rebind it.
            this.BackCommand = new AsyncCommand(Back);
            this.TranslateCommand = new AsyncCommand(Translate);
            this.ClearCommand = new AsyncCommand<string>(ClearTheText);
            this.PasteCommand = new AsyncCommand<string>(PasteTheText);
            this.CopyCommand = new AsyncCommand<string>(CopyTheText);
            this.ShareCommand = new AsyncCommand<string>(ShareTheText);
            this.SelectLangCommand = new AsyncCommand(ShowLangPickerView);
            this.HideLangCommand = new AsyncCommand(HideLangPickerView);
            // The busy indicator uses the shared image source from App. It is shown and hidden
            // around the server call in Translate.
            this.busyimage.Source = App.BusyImageSource;
            // The language list is built before the saved selection is restored, so the picker has
            // its items by the time the user can open it.
            this.BuildLanguages();
            try
            {
                // .Result blocks the constructor until secure storage answers. Any exception is
                // swallowed, which leaves LangCode and Language empty so the fallback below
                // applies.
                LangCode = SecureStorage.GetAsync("TransLangCode").Result;
                Language = SecureStorage.GetAsync("TransLanguage").Result;
            }
            catch (Exception)
            {
            }

            // Both values must be present. If either is missing, for example on first run or after
            // the read above failed, the pair is reset to hi/Hindi together so code and name never
            // disagree.
            if (String.IsNullOrEmpty(LangCode) || String.IsNullOrEmpty(Language))
            {
                LangCode = "hi";
                Language = "Hindi";
            }

            // Subscribed after the saved language is restored, so the handler only fires on user
            // selections in the list.
            this.langlistview.SelectionChanged += Langlistview_SelectionChanged;
            // The result frame stays hidden until a translation has arrived, and the image views
            // are hidden unless the OCR branch below turns them on.
            this.TranslatedFrame.IsVisible = false;
            this.ImageView.IsVisible = false;
            this.ImageViewFrame.IsVisible = false;

            // Entered only when an earlier screen left both OCR text and image bytes on App. If
            // either is missing, the page starts empty for manual entry.
            if (!String.IsNullOrEmpty(App.OriginalText) && App.ImageBytes != null)
            {
                this.ImageViewFrame.IsVisible = true;
                // The image is a square sized to the window width minus 40. For example, a
                // 400-wide window gives a 360 by 360 image.
                this.ImageView.WidthRequest = App.gWindowWidth - 40;
                this.ImageView.HeightRequest = App.gWindowWidth - 40;
                // The stream factory builds a new MemoryStream over App.ImageBytes each time the
                // source is loaded. It reads whatever bytes App holds at that moment.
                ImageView.Source = ImageSource.FromStream(() => { return new System.IO.MemoryStream(App.ImageBytes); });
                this.ImageView.IsVisible = true;
                this.OriginalTitleText = "OCR Text";
                // The OCR text is placed in the editable original box. The user can change it
                // before translating.
                this.OriginalText = App.OriginalText;
            }
            else
            {
                // No OCR input, so OriginalText keeps its initial empty string and the user must
                // type or paste.
                this.OriginalTitleText = "Enter your text here";
            }
            // Logs the translation event through the platform Firebase service, using the language
            // code chosen when the page opened.
            DependencyService.Get<IFirebaseLogEvent>().LogEvent(App.gTranslationEvent, LangCode, "");
        }

        /// <summary>
        /// Sets the code and name from the selected item before saving them. This makes the UI show
        /// the choice immediately. The same keys the constructor reads are written so the choice
        /// carries over to the next visit. The picker is then hidden.
        /// </summary>
        private async void Langlistview_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var item = langlistview.SelectedItem as ModelLangCodes;
            this.LangCode = item.Code;
            this.Language = item.Lang;
            await SecureStorage.SetAsync("TransLangCode", this.LangCode);
            await SecureStorage.SetAsync("TransLanguage", this.Language);
            await this.HideLangPickerView();
        }

        /// <summary>
        /// The overlay is made visible before animating so the fade and scale-in can be seen. Both
        /// 250 ms animations run together and start from the view's current opacity and scale.
        /// </summary>
        private async Task ShowLangPickerView()
        {
            langpickerview.IsVisible = true;
            await Task.WhenAll(
                langpickerview.FadeTo(1, 250, Easing.Linear),
                langpickerframe.ScaleTo(1, 250, Easing.Linear)
                );
        }

        /// <summary>
        /// Both animations run to opacity 0 and scale 0 together. IsVisible is cleared only
        /// afterwards, so the fade-out is seen and the hidden overlay then stops taking touches.
        /// </summary>
        private async Task HideLangPickerView()
        {
            await Task.WhenAll(
                langpickerview.FadeTo(0, 250, Easing.Linear),
                langpickerframe.ScaleTo(0, 250, Easing.Linear)
                );
            langpickerview.IsVisible = false;
        }

        /// <summary>
        /// Pops this page off the Shell navigation stack and returns to the page that pushed it.
        /// </summary>
        private async Task Back()
        {
            await Shell.Current.Navigation.PopAsync();
        }

        private async Task Translate()
        {
            // Empty or null text stops here with an alert, so no server request is made.
            if (String.IsNullOrEmpty(OriginalText))
            {
                await DisplayAlert("Info!", "Blank text. Nothing to translate. Please enter your text to be translated", "OK");
                return;
            }
            this.busyimage.IsVisible = true;
            // The busy image stays visible while the request is awaited. With LangCode "hi", the
            // URL is App.TranslateUrl followed by "?tarlang=hi", and OriginalText is sent as the
            // request data.
            this.TranslatedText = await App.serverConnection.getDataFromServer(App.TranslateUrl + "?tarlang=" + LangCode, OriginalText);
            // The result frame is revealed only after the server reply has been assigned to
            // TranslatedText.
            this.TranslatedFrame.IsVisible = true;
            this.busyimage.IsVisible = false;
        }

        private async Task ClearTheText(string _parameter)
        {
            // The one-millisecond delay gives the method an await before it clears a field. It
            // does not change the result.
            await Task.Delay(1);
            // "O" clears the original text. Any other value clears the translated text.
            if (_parameter == "O")
            {
                this.OriginalText = String.Empty;
            }
            else
            {
                this.TranslatedText = String.Empty;
            }
        }

        private async Task PasteTheText(string _parameter)
        {
            await Task.Delay(1);
            // Both conditions must hold: the parameter is "O" and the clipboard holds text.
            // Otherwise the else branch runs, so a non-"O" parameter also shows the "no text"
            // toast whatever the clipboard holds.
            if (_parameter == "O" && Clipboard.HasText)
            {
                // Replaces the original text entirely rather than inserting at the cursor.
                this.OriginalText = await Clipboard.GetTextAsync();
                CrossToastPopUp.Current.ShowCustomToast("Text from clipboard pasted", "#EAECEE", "#1C2833", Plugin.Toast.Abstractions.ToastLength.Short);
            }
            else
            {
                CrossToastPopUp.Current.ShowCustomToast("There is no text in clipboard", "#EAECEE", "#1C2833", Plugin.Toast.Abstractions.ToastLength.Short);
            }
        }

        private async Task CopyTheText(string _parameter)
        {
            // Copies the original text for "O" and the translated text otherwise, even if that
            // text is empty.
            if (_parameter == "O")
            {
                await Clipboard.SetTextAsync(OriginalText);
            }
            else
            {
                await Clipboard.SetTextAsync(TranslatedText);
            }
            // The toast follows either branch, so it also appears when an empty string was copied.
            CrossToastPopUp.Current.ShowCustomToast("Text is copied to the clipboard", "#EAECEE", "#1C2833", Plugin.Toast.Abstractions.ToastLength.Short);
        }

        private async Task ShareTheText(string _parameter)
        {
            // Checks the same side the branch below will share. Empty text returns silently
            // without opening the share sheet.
            if (string.IsNullOrEmpty(_parameter == "O" ? OriginalText : TranslatedText))
                return;
            if (_parameter == "O")
            {
                // The title tells the platform share sheet which side is being shared.
                await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest { Text = OriginalText, Title = "Original Text" });
            }
            else
            {
                await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest { Text = TranslatedText, Title = "Translated Text" });
            }
        }

        private void BuildLanguages()
        {
            // Items go into a local collection first and are added to the bound list in one step
            // at the end.
            var languages = new ObservableRangeCollection<ModelLangCodes>();
            // Entries are ordered alphabetically by language name, and that is the order the
            // picker shows. Each Code is the value later sent as tarlang.
            languages.Add(new ModelLangCodes { Code = "af", Lang = "Afrikaans" });
            languages.Add(new ModelLangCodes { Code = "sq", Lang = "Albanian" });
            languages.Add(new ModelLangCodes { Code = "am", Lang = "Amharic" });
            languages.Add(new ModelLangCodes { Code = "ar", Lang = "Arabic" });
            languages.Add(new ModelLangCodes { Code = "hy", Lang = "Armenian" });
            languages.Add(new ModelLangCodes { Code = "az", Lang = "Azerbaijani" });
            languages.Add(new ModelLangCodes { Code = "eu", Lang = "Basque" });
            languages.Add(new ModelLangCodes { Code = "be", Lang = "Belarusian" });
            languages.Add(new ModelLangCodes { Code = "bn", Lang = "Bengali" });
            languages.Add(new ModelLangCodes { Code = "bs", Lang = "Bosnian" });
            languages.Add(new ModelLangCodes { Code = "bg", Lang = "Bulgarian" });
            languages.Add(new ModelLangCodes { Code = "ca", Lang = "Catalan" });
            languages.Add(new ModelLangCodes { Code = "ceb", Lang = "Cebuano" });
            languages.Add(new ModelLangCodes { Code = "zh-CN", Lang = "Chinese (Simplified)" });
            languages.Add(new ModelLangCodes { Code = "zh-TW", Lang = "Chinese (Traditional)" });
            languages.Add(new ModelLangCodes { Code = "co", Lang = "Corsican" });
            languages.Add(new ModelLangCodes { Code = "hr", Lang = "Croatian" });
            languages.Add(new ModelLangCodes { Code = "cs", Lang = "Czech" });
            languages.Add(new ModelLangCodes { Code = "da", Lang = "Danish" });
            languages.Add(new ModelLangCodes { Code = "nl", Lang = "Dutch" });
            languages.Add(new ModelLangCodes { Code = "en", Lang = "English" });
            languages.Add(new ModelLangCodes { Code = "eo", Lang = "Esperanto" });
            languages.Add(new ModelLangCodes { Code = "et", Lang = "Estonian" });
            languages.Add(new ModelLangCodes { Code = "fi", Lang = "Finnish" });
            languages.Add(new ModelLangCodes { Code = "fr", Lang = "French" });
            languages.Add(new ModelLangCodes { Code = "fy", Lang = "Frisian" });
            languages.Add(new ModelLangCodes { Code = "gl", Lang = "Galician" });
            languages.Add(new ModelLangCodes { Code = "ka", Lang = "Georgian" });
            languages.Add(new ModelLangCodes { Code = "de", Lang = "German" });
            languages.Add(new ModelLangCodes { Code = "el", Lang = "Greek" });
            languages.Add(new ModelLangCodes { Code = "gu", Lang = "Gujarati" });
            languages.Add(new ModelLangCodes { Code = "ht", Lang = "Haitian Creole" });
            languages.Add(new ModelLangCodes { Code = "ha", Lang = "Hausa" });
            languages.Add(new ModelLangCodes { Code = "haw", Lang = "Hawaiian" });
            languages.Add(new ModelLangCodes { Code = "he", Lang = "Hebrew" });
            // This entry matches the hi/Hindi fallback the constructor uses when nothing is saved.
            languages.Add(new ModelLangCodes { Code = "hi", Lang = "Hindi" });
            languages.Add(new ModelLangCodes { Code = "hmn", Lang = "Hmong" });
            languages.Add(new ModelLangCodes { Code = "hu", Lang = "Hungarian" });
            languages.Add(new ModelLangCodes { Code = "is", Lang = "Icelandic" });
            languages.Add(new ModelLangCodes { Code = "ig", Lang = "Igbo" });
            languages.Add(new ModelLangCodes { Code = "id", Lang = "Indonesian" });
            languages.Add(new ModelLangCodes { Code = "ga", Lang = "Irish" });
            languages.Add(new ModelLangCodes { Code = "it", Lang = "Italian" });
            languages.Add(new ModelLangCodes { Code = "ja", Lang = "Japanese" });
            languages.Add(new ModelLangCodes { Code = "jv", Lang = "Javanese" });
            languages.Add(new ModelLangCodes { Code = "kn", Lang = "Kannada" });
            languages.Add(new ModelLangCodes { Code = "kk", Lang = "Kazakh" });
            languages.Add(new ModelLangCodes { Code = "km", Lang = "Khmer" });
            languages.Add(new ModelLangCodes { Code = "rw", Lang = "Kinyarwanda" });
            languages.Add(new ModelLangCodes { Code = "ko", Lang = "Korean" });
            languages.Add(new ModelLangCodes { Code = "ku", Lang = "Kurdish" });
            languages.Add(new ModelLangCodes { Code = "ky", Lang = "Kyrgyz" });
            languages.Add(new ModelLangCodes { Code = "lo", Lang = "Lao" });
            languages.Add(new ModelLangCodes { Code = "la", Lang = "Latin" });
            languages.Add(new ModelLangCodes { Code = "lv", Lang = "Latvian" });
            languages.Add(new ModelLangCodes { Code = "lt", Lang = "Lithuanian" });
            languages.Add(new ModelLangCodes { Code = "lb", Lang = "Luxembourgish" });
            languages.Add(new ModelLangCodes { Code = "mk", Lang = "Macedonian" });
            languages.Add(new ModelLangCodes { Code = "mg", Lang = "Malagasy" });
            languages.Add(new ModelLangCodes { Code = "ms", Lang = "Malay" });
            languages.Add(new ModelLangCodes { Code = "ml", Lang = "Malayalam" });
            languages.Add(new ModelLangCodes { Code = "mt", Lang = "Maltese" });
            languages.Add(new ModelLangCodes { Code = "mi", Lang = "Maori" });
            languages.Add(new ModelLangCodes { Code = "mr", Lang = "Marathi" });
            languages.Add(new ModelLangCodes { Code = "mn", Lang = "Mongolian" });
            languages.Add(new ModelLangCodes { Code = "my", Lang = "Myanmar (Burmese)" });
            languages.Add(new ModelLangCodes { Code = "ne", Lang = "Nepali" });
            languages.Add(new ModelLangCodes { Code = "no", Lang = "Norwegian" });
            languages.Add(new ModelLangCodes { Code = "ny", Lang = "Nyanja (Chichewa)" });
            languages.Add(new ModelLangCodes { Code = "or", Lang = "Odia (Oriya)" });
            languages.Add(new ModelLangCodes { Code = "ps", Lang = "Pashto" });
            languages.Add(new ModelLangCodes { Code = "fa", Lang = "Persian" });
            languages.Add(new ModelLangCodes { Code = "pl", Lang = "Polish" });
            languages.Add(new ModelLangCodes { Code = "pt", Lang = "Portuguese (Portugal, Brazil)" });
            languages.Add(new ModelLangCodes { Code = "pa", Lang = "Punjabi" });
            languages.Add(new ModelLangCodes { Code = "ro", Lang = "Romanian" });
            languages.Add(new ModelLangCodes { Code = "ru", Lang = "Russian" });
            languages.Add(new ModelLangCodes { Code = "sm", Lang = "Samoan" });
            languages.Add(new ModelLangCodes { Code = "gd", Lang = "Scots Gaelic" });
            languages.Add(new ModelLangCodes { Code = "sr", Lang = "Serbian" });
            languages.Add(new ModelLangCodes { Code = "st", Lang = "Sesotho" });
            languages.Add(new ModelLangCodes { Code = "sn", Lang = "Shona" });
            languages.Add(new ModelLangCodes { Code = "sd", Lang = "Sindhi" });
            languages.Add(new ModelLangCodes { Code = "si", Lang = "Sinhala (Sinhalese)" });
            languages.Add(new ModelLangCodes { Code = "sk", Lang = "Slovak" });
            languages.Add(new ModelLangCodes { Code = "sl", Lang = "Slovenian" });
            languages.Add(new ModelLangCodes { Code = "so", Lang = "Somali" });
            languages.Add(new ModelLangCodes { Code = "es", Lang = "Spanish" });
            languages.Add(new ModelLangCodes { Code = "su", Lang = "Sundanese" });
            languages.Add(new ModelLangCodes { Code = "sw", Lang = "Swahili" });
            languages.Add(new ModelLangCodes { Code = "sv", Lang = "Swedish" });
            languages.Add(new ModelLangCodes { Code = "tl", Lang = "Tagalog (Filipino)" });
            languages.Add(new ModelLangCodes { Code = "tg", Lang = "Tajik" });
            languages.Add(new ModelLangCodes { Code = "ta", Lang = "Tamil" });
            languages.Add(new ModelLangCodes { Code = "tt", Lang = "Tatar" });
            languages.Add(new ModelLangCodes { Code = "te", Lang = "Telugu" });
            languages.Add(new ModelLangCodes { Code = "th", Lang = "Thai" });
            languages.Add(new ModelLangCodes { Code = "tr", Lang = "Turkish" });
            languages.Add(new ModelLangCodes { Code = "tk", Lang = "Turkmen" });
            languages.Add(new ModelLangCodes { Code = "uk", Lang = "Ukrainian" });
            languages.Add(new ModelLangCodes { Code = "ur", Lang = "Urdu" });
            languages.Add(new ModelLangCodes { Code = "ug", Lang = "Uyghur" });
            languages.Add(new ModelLangCodes { Code = "uz", Lang = "Uzbek" });
            languages.Add(new ModelLangCodes { Code = "vi", Lang = "Vietnamese" });
            languages.Add(new ModelLangCodes { Code = "cy", Lang = "Welsh" });
            languages.Add(new ModelLangCodes { Code = "xh", Lang = "Xhosa" });
            languages.Add(new ModelLangCodes { Code = "yi", Lang = "Yiddish" });
            languages.Add(new ModelLangCodes { Code = "yo", Lang = "Yoruba" });
            languages.Add(new ModelLangCodes { Code = "zu", Lang = "Zulu" });
            // AddRange with the Add action raises a single collection-changed notification for the
            // whole batch, rather than one per language, so the list view updates once.
            this.LangListItems.AddRange(languages, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }
    }
}
