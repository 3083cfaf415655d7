/*
 * Holds the app's process-wide static state and builds the first screen. Static field initializers
 * run before any App instance is constructed, so every page can use the shared service instances,
 * the two GIF sources, the backend paths and the analytics event names. The mutable fields hold
 * shared values such as the captured text, the image bytes and the subscription flag. The
 * constructor loads the App XAML and then installs an AppShell as MainPage.
 */
using artificialintelligence.CommandHelpers;
using artificialintelligence.Server;
using artificialintelligence.Services;
using Xamarin.Forms;

namespace artificialintelligence
{
    public partial class App : Application
    {
        #region Window metrics (set by the platform head)
        /// <summary>
        /// Defaults to 1, so SizeConverter leaves sizes unchanged until another scale is assigned.
        /// </summary>
        public static double gScale = 1;
        public static double gWindowWidth;
        public static double gTopPadding;
        public static double gNavBarHeight;
        public static double gBottomPadding;
        #endregion

        #region Shared state
        public static string OriginalText = string.Empty;
        public static byte[] ImageBytes;
        public static bool IsSubscribed;
        public static IAsyncCommand AudioPlayerCompletionCommand;

        public static ImageSource BusyImageSource = FromResource("busy.gif");
        public static ImageSource ThreeDotsImageSource = FromResource("threedots.gif");

        public static ServerConnection serverConnection = new ServerConnection();
        public static SubscriptionFunctions subscriptionFunctions = new SubscriptionFunctions();
        public static PhotoFunctions photoFunctions = new PhotoFunctions();
        #endregion

        #region Backend paths
        public static string TranslateUrl = "api/translate";
        public static string OCRUrl = "api/ocr";
        public static string SpeechToTextUrl = "api/speechtotext";
        public static string TextToSpeechUrl = "api/texttospeech";
        #endregion

        #region Analytics events
        public static string gOCREvent = "OCR";
        public static string gTranslationEvent = "Translation";
        public static string gSpeechToTextEvent = "SpeechToText";
        public static string gTextToSpeechEvent = "TextToSpeech";
        public static string gSubscriptionEvent = "Subscription";
        #endregion

        public App()
        {
            InitializeComponent();

            MainPage = new AppShell();
        }

        static ImageSource FromResource(string name)
        {
            // GetManifestResourceStream runs only when the image source calls this factory, not
            // when the field is initialized. For busy.gif it opens
            // artificialintelligence.Resources.busy.gif, and a name that is not embedded gives a
            // null stream.
            return ImageSource.FromStream(() => typeof(App).Assembly.GetManifestResourceStream("artificialintelligence.Resources." + name));
        }
    }
}
