/*
 * Builds the navigation shell with MainPage as its only root item and registers five pages as
 * routes under their type names, so GoToAsync(nameof(OCRPage)) creates a new OCRPage.
 */
using artificialintelligence.Views;
using Xamarin.Forms;

namespace artificialintelligence
{
    public class AppShell : Shell
    {
        public AppShell()
        {
            Items.Add(new MainPage());

            Routing.RegisterRoute(nameof(SubscriptionPage), typeof(SubscriptionPage));
            Routing.RegisterRoute(nameof(OCRPage), typeof(OCRPage));
            Routing.RegisterRoute(nameof(SpeechToText), typeof(SpeechToText));
            Routing.RegisterRoute(nameof(TextToSpeech), typeof(TextToSpeech));
            Routing.RegisterRoute(nameof(TranslationPage), typeof(TranslationPage));
        }
    }
}
