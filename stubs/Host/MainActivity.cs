// Stand-in for the Android head's MainActivity: registers the platform services with DependencyService,
// fills the window metrics, creates the App and lays out its first page. TEXTAI_BACKEND_URL points the app
// at a backend other than its default (the replacement in stubs/Backend, say).
using System;
using artificialintelligence;
using artificialintelligence.Server;
using artificialintelligence.Services;
using Xamarin.Forms;

namespace Host
{
    public static class MainActivity
    {
        public static App Start()
        {
            DependencyService.Register<IFirebaseLogEvent, FirebaseLogEvent>();
            DependencyService.Register<IRateTheApp, RateTheApp>();
            DependencyService.Register<IAudioPlayer, Speaker>();
            DependencyService.Register<IAudioRecorder, Microphone>();

            // A phone of 360 x 740 dp with its status bar, navigation bar and system buttons.
            App.gScale = 1;
            App.gWindowWidth = 360;
            App.gTopPadding = 24;
            App.gNavBarHeight = 56;
            App.gBottomPadding = 48;

            var backend = Environment.GetEnvironmentVariable("TEXTAI_BACKEND_URL");
            if (!string.IsNullOrEmpty(backend))
                ServerConnection.BaseAddress = backend;

            var app = new App();
            app.MainPage.Layout(App.gWindowWidth, 740 - App.gTopPadding - App.gBottomPadding);
            return app;
        }

        static void Main()
        {
            var app = Start();
            Console.WriteLine("Showing: " + ((Shell)app.MainPage).CurrentPage.GetType().Name);
        }
    }

    // Analytics: each event is written as one line.
    public class FirebaseLogEvent : IFirebaseLogEvent
    {
        public void LogEvent(string eventName, string parameterName, string parameterValue) =>
            Console.WriteLine($"[analytics] {eventName} {parameterName} {parameterValue}".TrimEnd());
    }

    // The app store's rating page: the request is written as one line.
    public class RateTheApp : IRateTheApp
    {
        public void Rate(string appId) => Console.WriteLine("[app store] rate " + appId);
    }
}
