/*
 * Checks the subscription page in its two states, driven by the in-app billing test purchase list.
 * With no purchases, the page is reached from the main page's flyout menu and shows the prompt to
 * subscribe. With a monthly purchase in place, it shows the current subscription, and its links
 * open the browser. The back command returns to the main page.
 */
using System.Threading.Tasks;
using artificialintelligence.Views;
using Plugin.InAppBilling;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xunit;

namespace ArtificialIntelligence.Tests
{
    public class SubscriptionPageTests : Phone
    {
        [Fact]
        public async Task SubscriptionMenuOpensThePleaseSubscribeLayoutWhileUnpaid()
        {
            // After app start the current page is the main page, and the flyout must open before
            // its subscription item is tapped.
            var menu = (MainPage)CurrentPage;
            await Tap(menu, nameof(MainPage.FlyOutCommand));
            await Tap(menu, nameof(MainPage.SubscriptionCommand));
            var page = Assert.IsType<SubscriptionPage>(CurrentPage);
            // Opening the page through the menu logs an analytics event to the console.
            Assert.Contains("[analytics] Subscription", Screen);
            Assert.True(Shown(page, Find<Label>(page, l => l.Text == "Please subscribe to use our services")));
            Assert.False(Shown(page, Find<Label>(page, l => l.Text == "Your current subscription is")));
            // The monthly button is located by its bound command, not by its text.
            Assert.False(Find<SfButton>(page, b => b.Command == page.MonthlySubscriptionCommand).IsEnabled);
        }

        [Fact]
        public async Task SubscribedShowsTheCurrentSubscriptionAndItsLinks()
        {
            // Added before the page opens so that the page sees the purchase; the list is static,
            // so finally clears it for later tests.
            CrossInAppBilling.TestPurchases.Add(new InAppBillingPurchase { ProductId = "monthly_subscription", State = PurchaseState.Purchased });
            try
            {
                var page = await Open<SubscriptionPage>();
                // The subscribed layout does not appear at once, so the test polls for it.
                await Until(() => page.IsGooglePlayLayoutVisible);
                Assert.False(Shown(page, Find<Label>(page, l => l.Text == "Please subscribe to use our services")));
                Assert.True(Shown(page, Find<Label>(page, l => l.Text == "Your current subscription is")));

                await Tap(page, nameof(SubscriptionPage.GooglePlaySubsctiptionCommand));
                // Opening a link shows up on the console with a browser tag.
                Assert.Contains("[browser] https://play.google.com/store/account/subscriptions", Screen);
                await Tap(page, nameof(SubscriptionPage.TermsAndConditionsCommand));
                Assert.Contains("[browser] http://norlarel.example/disclaimerMobileApps_new.html", Screen);
                await Tap(page, nameof(SubscriptionPage.BackCommand));
                Assert.IsType<MainPage>(CurrentPage);
            }
            finally
            {
                CrossInAppBilling.TestPurchases.Clear();
            }
        }
    }
}
