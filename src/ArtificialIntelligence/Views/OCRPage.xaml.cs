/*
 * Lets the user take or pick a photo, shows it as a square preview, then sends it to a server for
 * text recognition and opens the translation page with the returned text. The page is its own
 * binding source: it exposes layout sizes copied from App globals and async commands that the XAML
 * binds to. State is shared through static App fields, with ImageBytes holding the current image
 * and OriginalText receiving the recognized text. The camera or photo command must fill ImageBytes
 * before DetectText does anything.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using artificialintelligence.CommandHelpers;
using artificialintelligence.Models;
using artificialintelligence.Services;

namespace artificialintelligence.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OCRPage : ContentPage
    {
        /// <summary>
        /// Each property raises a change notification in its setter so XAML bindings pick up values
        /// assigned after the page is built.
        /// </summary>
        public double TopPadding
        {
            get { return _TopPadding; }
            set { _TopPadding = value; OnPropertyChanged("TopPadding"); }
        }
        double _TopPadding = 0;
        public double BottomPadding
        {
            get { return _BottomPadding; }
            set { _BottomPadding = value; OnPropertyChanged("BottomPadding"); }
        }
        double _BottomPadding = 0;
        public double NavBarHeight
        {
            get { return _NavBarHeight; }
            set { _NavBarHeight = value; OnPropertyChanged("NavBarHeight"); }
        }
        double _NavBarHeight = 0;

        public ModelSizes Sizes
        {
            get { return _Sizes; }
            set { _Sizes = value; OnPropertyChanged("Sizes"); }
        }
        ModelSizes _Sizes = new ModelSizes();

        public IAsyncCommand BackCommand
        {
            get { return _BackCommand; }
            set { _BackCommand = value; OnPropertyChanged("BackCommand"); }
        }
        IAsyncCommand _BackCommand;

        public IAsyncCommand CameraCommand
        {
            get { return _CameraCommand; }
            set { _CameraCommand = value; OnPropertyChanged("CameraCommand"); }
        }
        IAsyncCommand _CameraCommand;

        public IAsyncCommand PhotoCommand
        {
            get { return _PhotoCommand; }
            set { _PhotoCommand = value; OnPropertyChanged("PhotoCommand"); }
        }
        IAsyncCommand _PhotoCommand;

        public IAsyncCommand DetectTextCommand
        {
            get { return _DetectTextCommand; }
            set { _DetectTextCommand = value; OnPropertyChanged("DetectTextCommand"); }
        }
        IAsyncCommand _DetectTextCommand;

        public OCRPage()
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML reach the properties and commands declared
            // here.
            BindingContext = this;

            TopPadding = App.gTopPadding;
            NavBarHeight = App.gNavBarHeight;
            BottomPadding = App.gBottomPadding;

            BackCommand = new AsyncCommand(Back);
            CameraCommand = new AsyncCommand(GoToCamera);
            PhotoCommand = new AsyncCommand(GoToPhoto);
            DetectTextCommand = new AsyncCommand(DetectText);

            // Resets the shared App state so an earlier visit's image or text is not reused;
            // DetectText then returns early until a new image is chosen.
            App.OriginalText = string.Empty;
            App.ImageBytes = null;

            // Keeps the preview square with 20 units of margin on each side, e.g. a window width
            // of 400 gives a 360 by 360 image.
            ImageView.WidthRequest = App.gWindowWidth - 40;
            ImageView.HeightRequest = App.gWindowWidth - 40;
            busyimage.Source = App.BusyImageSource;

            DependencyService.Get<IFirebaseLogEvent>().LogEvent(App.gOCREvent, "", "");
        }

        async Task Back()
        {
            await Shell.Current.Navigation.PopAsync();
        }

        async Task GoToCamera()
        {
            await Task.Delay(1);
            IsBusy = true;
            // Clearing first means a capture that yields null leaves no earlier image for
            // DetectText to send, while the preview keeps whatever it showed before.
            App.ImageBytes = null;
            App.ImageBytes = await App.photoFunctions.TakePhoto();

            if (App.ImageBytes != null)
            {
                ImageLayout.IsVisible = true;
                // The lambda reads App.ImageBytes only when invoked and opens a fresh stream each
                // time the image source is loaded.
                ImageView.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(App.ImageBytes));
            }
            IsBusy = false;
        }

        async Task GoToPhoto()
        {
            await Task.Delay(1);
            IsBusy = true;
            // Same flow as the camera path, but the image comes from PickPhoto.
            App.ImageBytes = null;
            App.ImageBytes = await App.photoFunctions.PickPhoto();
            if (App.ImageBytes != null)
            {
                ImageLayout.IsVisible = true;
                ImageView.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(App.ImageBytes));
            }
            IsBusy = false;
        }

        async Task DetectText()
        {
            // With no image there is no busy overlay and no server call.
            if (App.ImageBytes == null)
                return;
            ocrbusyview.IsVisible = true;
            await ocrbusyview.ScaleTo(1, 250, Easing.CubicInOut);

            // The image travels to the server as a base64 string.
            var strB64 = Convert.ToBase64String(App.ImageBytes);
            var returnString = await App.serverConnection.getDataFromServer(App.OCRUrl,strB64);

            // An empty reply is treated as a recognition failure.
            if(returnString != "")
            {
                // Surrounding whitespace is trimmed before TranslationPage reads the text from
                // App.OriginalText.
                App.OriginalText = returnString.Trim();
                await Shell.Current.GoToAsync("TranslationPage");
            }
            else
            {
                await DisplayAlert("Info!", "Unable to OCR now. Please try again !", "OK");
                await ocrbusyview.ScaleTo(0, 250, Easing.CubicInOut);
                ocrbusyview.IsVisible = false;
            }

            // Runs after either branch, so on success the overlay is collapsed once the navigation
            // call has completed.
            await ocrbusyview.ScaleTo(0, 250, Easing.CubicInOut);
            ocrbusyview.IsVisible = false;
        }
    }
}
