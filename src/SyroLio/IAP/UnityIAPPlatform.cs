/*
 * Adapts Unity IAP to IIAPPlatform. Initialize registers each product, casting its type through
 * the matching enum, and hands this object to UnityPurchasing, which then calls it back as the
 * store listener. The controller arrives asynchronously in OnInitialized, and Purchase depends on
 * it.
 */
using System;
using System.Collections.Generic;
using SyroLio.Log;
using UnityEngine.Purchasing;

namespace SyroLio.IAP
{
    /// <summary>
    /// Unity IAP store: OnSuccessed gets the product id, OnFailed the failure reason.
    /// </summary>
    public sealed class UnityIAPPlatform : IIAPPlatform, IStoreListener
    {
        private IStoreController _storeController;

        public event Action<string> OnSuccessed;
        public event Action<string> OnFailed;

        public void Initialize(List<StoreProduct> products)
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in products)
            {
                builder.AddProduct(product.StoreProductId, (UnityEngine.Purchasing.ProductType)product.Type);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void Purchase(string id)
        {
            // Needs a completed OnInitialized first; until then, and after a failed
            // initialization, _storeController is null.
            _storeController.InitiatePurchase(id);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            MonoLog.LogWarning(MonoLogChannel.Core, "IAP initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            OnSuccessed.SafeInvoke(e.purchasedProduct.definition.id);
            // Returning Complete tells Unity IAP the purchase is finished so it is not delivered
            // again; OnSuccessed handlers run before this return.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Only the reason name reaches listeners; the product is not passed on.
            OnFailed.SafeInvoke(failureReason.ToString());
        }
    }
}
