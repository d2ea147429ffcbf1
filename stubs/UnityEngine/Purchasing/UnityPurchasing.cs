// Stand-in for Unity IAP and store billing: initialization and the store controller. Initializing
// answers at once (OnInitialized when products are configured); a purchase is answered at once by
// FakeStore: unpaid, so it fails, unless a test approved it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count < 1)
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
                listener.OnInitialized(new StoreController(listener, builder.Products), new Extensions());
        }

        class Extensions : IExtensionProvider
        {
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener _Listener;
            readonly List<ProductDefinition> _Products;

            public StoreController(IStoreListener listener, List<ProductDefinition> products)
            {
                _Listener = listener;
                _Products = new List<ProductDefinition>(products);
            }

            public void InitiatePurchase(string productId)
            {
                ProductDefinition definition = _Products.Find(x => x.id == productId);
                if (null == definition)
                {
                    _Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                var product = new Product(definition);
                if (FakeStore.TakeApproval())
                    _Listener.ProcessPurchase(new PurchaseEventArgs(product));
                else
                    _Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
