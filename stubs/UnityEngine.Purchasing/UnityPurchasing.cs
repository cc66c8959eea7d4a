// Stand-in for Unity IAP: initialises on a later frame; every purchase is declined unless a test's PurchaseApprover pays it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public sealed class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public sealed class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
    }

    public sealed class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public sealed class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new Product(new ProductDefinition(id)));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Tests alone set this to pay a purchase; null declines every one.
        public static Func<string, bool> PurchaseApprover;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, builder.Products);
            // Initialisation always succeeds on the next frame; unlike Unity IAP,
            // OnInitializeFailed is never called.
            HiddenRunner.Later(() => listener.OnInitialized(controller, controller));
        }

        private sealed class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener _listener;
            private readonly List<Product> _products;

            public StoreController(IStoreListener listener, List<Product> products)
            {
                _listener = listener;
                _products = products;
            }

            public void InitiatePurchase(string productId)
            {
                Product product = _products.Find(p => p.definition.id == productId);
                HiddenRunner.Later(() =>
                {
                    if (PurchaseApprover != null && PurchaseApprover(productId))
                    {
                        // The result of ProcessPurchase is ignored, whereas Unity IAP keeps a
                        // purchase pending until it returns Complete or ConfirmPendingPurchase is
                        // called.
                        _listener.ProcessPurchase(new PurchaseEventArgs(product));
                        return;
                    }
                    Console.WriteLine($"IAP: purchase of {productId} declined");
                    // Every declined purchase reports UserCancelled, whatever the cause.
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                });
            }
        }
    }
}
