/*
 * Works with the app store through Plugin.InAppBilling for one monthly subscription product: it
 * checks whether the product is already owned, buys it, and formats its display text. Each public
 * method passes a lambda to WithBilling, which connects, runs the lambda and disconnects in a
 * finally block, so every call opens and closes its own store connection. A refused connection or
 * any exception gives the caller the fallback value: false for the two checks and an empty string
 * for the details.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;

namespace artificialintelligence.Services
{
    public class SubscriptionFunctions
    {
        public const string MonthlySubscriptionId = "monthly_subscription";

        public Task<bool> IsAlreadySubscribed()
        {
            return WithBilling(false, async billing =>
            {
                var purchases = await billing.GetPurchasesAsync(ItemType.Subscription);
                // A null purchase list makes the comparison false. Only this product in the
                // Purchased state counts, so a purchase in any other state also gives false.
                return purchases?.Any(p => p.ProductId == MonthlySubscriptionId && p.State == PurchaseState.Purchased) == true;
            });
        }

        public Task<bool> Purchase()
        {
            return WithBilling(false, async billing =>
            {
                var purchase = await billing.PurchaseAsync(MonthlySubscriptionId, ItemType.Subscription);
                return purchase != null && purchase.State == PurchaseState.Purchased;
            });
        }

        public Task<string> GetSubscriptionDetails()
        {
            return WithBilling(string.Empty, async billing =>
            {
                var product = (await billing.GetProductInfoAsync(ItemType.Subscription, MonthlySubscriptionId)).FirstOrDefault();
                return product == null ? string.Empty : product.Name + " - " + product.LocalizedPrice + "\n" + product.Description;
            });
        }

        // Connects to the store, does the work and disconnects; when the store can't be reached or fails, the answer is failed.
        async Task<T> WithBilling<T>(T failed, Func<IInAppBilling, Task<T>> work)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync())
                    return failed;
                return await work(billing);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Billing exception - " + ex.Message);
                return failed;
            }
            finally
            {
                // Runs after a refused ConnectAsync and after an exception as well as after
                // success.
                await billing.DisconnectAsync();
            }
        }
    }
}
