using System.Linq;
using System.Threading.Tasks;
using artificialintelligence.Views;
using Plugin.InAppBilling;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xunit;

namespace ArtificialIntelligence.Tests
{
    public class MainMenuTests : Phone
    {
        /// <summary>
        /// Read and asserted on every use, so a check fails at once if a navigation left another
        /// page on top.
        /// </summary>
        MainPage Menu => Assert.IsType<MainPage>(CurrentPage);

        [Fact]
        public void StartShowsMainPageLoadedFromXamlWithLiveBindings()
        {
            Assert.Contains(Descendants(Menu).OfType<SfButton>(), b => b.Command == Menu.OCRCommand);
            Assert.Equal(artificialintelligence.App.gNavBarHeight, Menu.NavBarHeight);
            // While closed, the menu grid sits three quarters of the window to the left: with a
            // 360 dp window that is -270.
            Assert.Equal(-(360 * .75), Menu.FindByName<Grid>("menugrid").TranslationX);
        }

        [Fact]
        public async Task MenuButtonOpensTheFlyoutAndTheDimmedAreaClosesIt()
        {
            var wrapper = Menu.FindByName<AbsoluteLayout>("menulayoutwrapper");
            await Tap(Menu, nameof(MainPage.FlyOutCommand));
            Assert.True(wrapper.IsVisible);
            Assert.Equal(0, Menu.FindByName<Grid>("menugrid").TranslationX);

            // A predicate that accepts everything takes the first TapGestureRecognizer found, and
            // its command is awaited as an IAsyncCommand so the close has finished before the
            // checks.
            await ((MvvmHelpers.Interfaces.IAsyncCommand)Find<TapGestureRecognizer>(Menu, _ => true).Command).ExecuteAsync();
            Assert.False(wrapper.IsVisible);
            Assert.Equal(-(360 * .75), Menu.FindByName<Grid>("menugrid").TranslationX);
        }

        [Fact]
        public async Task RateAndContactUsAskThePlatformAndCloseTheFlyout()
        {
            await Tap(Menu, nameof(MainPage.FlyOutCommand));
            await Tap(Menu, nameof(MainPage.RateTheAppCommand));
            Assert.Contains("[app store] rate", Screen);
            Assert.False(Menu.IsFlyOutVisible);

            await Tap(Menu, nameof(MainPage.FlyOutCommand));
            await Tap(Menu, nameof(MainPage.ContactUsCommand));
            Assert.Contains("[e-mail] to support@contact.example", Screen);
            Assert.False(Menu.IsFlyOutVisible);
        }

        [Fact]
        public async Task UnpaidFeaturesOpenTheSubscriptionPage()
        {
            foreach (var feature in new[] { nameof(MainPage.OCRCommand), nameof(MainPage.SpeechToTextCommand), nameof(MainPage.TextToSpeechCommand), nameof(MainPage.TranslationCommand) })
            {
                await Tap(Menu, feature);
                Assert.IsType<SubscriptionPage>(CurrentPage);
                // Popping makes MainPage current again, which the next Menu access asserts before
                // the following tap.
                await Shell.Current.Navigation.PopAsync();
            }
        }

        [Fact]
        public async Task SubscribedFeaturesOpenTheirOwnPagesAndLogTheirEvents()
        {
            // The stub store hands this purchase back from GetPurchasesAsync, which puts the app
            // on its subscribed path.
            CrossInAppBilling.TestPurchases.Add(new InAppBillingPurchase { ProductId = "monthly_subscription", State = PurchaseState.Purchased });
            try
            {
                foreach (var (feature, page) in new[] { (nameof(MainPage.OCRCommand), typeof(OCRPage)), (nameof(MainPage.SpeechToTextCommand), typeof(SpeechToText)),
                    (nameof(MainPage.TextToSpeechCommand), typeof(TextToSpeech)), (nameof(MainPage.TranslationCommand), typeof(TranslationPage)) })
                {
                    await Tap(Menu, feature);
                    Assert.IsType(page, CurrentPage);
                    await Shell.Current.Navigation.PopAsync();
                }
                foreach (var page in new[] { "OCR", "SpeechToText", "TextToSpeech", "Translation" })
                    Assert.Contains("[analytics] " + page, Screen);
            }
            finally
            {
                // TestPurchases is static, so without this the unpaid test could see a
                // subscription left from here.
                CrossInAppBilling.TestPurchases.Clear();
            }
        }
    }
}
