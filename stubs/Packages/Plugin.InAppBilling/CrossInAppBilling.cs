// Stand-in for Plugin.InAppBilling. No app store can be reached here, so it answers unpaid: it holds no
// product and no purchase, and a purchase is not made. Only a test's own call may add to TestPurchases.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase, Subscription }

    public enum PurchaseState { Unknown, Purchased, Canceled }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
        public PurchaseState State { get; set; }
    }

    public class InAppBillingProduct
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string LocalizedPrice { get; set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync();
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
    }

    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new UnpaidStore();

        // Purchases that a test gives the store; nothing else adds to it.
        public static List<InAppBillingPurchase> TestPurchases { get; } = new List<InAppBillingPurchase>();

        class UnpaidStore : IInAppBilling
        {
            public Task<bool> ConnectAsync() => Task.FromResult(true);
            public Task DisconnectAsync() => Task.CompletedTask;
            public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
                Task.FromResult<IEnumerable<InAppBillingPurchase>>(TestPurchases.ToList());
            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType) =>
                Task.FromResult<InAppBillingPurchase>(null);
            public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
                Task.FromResult(Enumerable.Empty<InAppBillingProduct>());
        }
    }
}
