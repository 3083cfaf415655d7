using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;

namespace artificialintelligence.Services
{
    public class SubscriptionFunctions
    {
        public const string MonthlySubscriptionId = "monthly_subscription";

        public async Task<bool> IsAlreadySubscribed()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync())
                    return false;
                var purchases = await billing.GetPurchasesAsync(ItemType.Subscription);
                return purchases?.Any(p => p.ProductId == MonthlySubscriptionId && p.State == PurchaseState.Purchased) == true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Billing exception - " + ex.Message);
                return false;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        public async Task<bool> Purchase()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync())
                    return false;
                var purchase = await billing.PurchaseAsync(MonthlySubscriptionId, ItemType.Subscription);
                return purchase != null && purchase.State == PurchaseState.Purchased;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Billing exception - " + ex.Message);
                return false;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        public async Task<string> GetSubscriptionDetails()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync())
                    return string.Empty;
                var product = (await billing.GetProductInfoAsync(ItemType.Subscription, MonthlySubscriptionId)).FirstOrDefault();
                return product == null ? string.Empty : product.Name + " - " + product.LocalizedPrice + "\n" + product.Description;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Billing exception - " + ex.Message);
                return string.Empty;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }
    }
}
