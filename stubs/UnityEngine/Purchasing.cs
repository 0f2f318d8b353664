// Stand-in for the engine's in-app purchasing (UnityEngine.Purchasing). Initialization succeeds on the next frame
// with the configured products, each available. Every purchase is answered unpaid (PaymentDeclined) on the next
// frame, unless a test has called ApproveNextPurchase, which nothing else calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    /// <summary>
    /// No failure reasons exist in this stub, so OnInitializeFailed can never be given one; the
    /// public enum defines several, such as PurchasingUnavailable.
    /// </summary>
    public enum InitializationFailureReason { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        /// <summary>
        /// The module argument is ignored in this stub, and AddProduct returns nothing, unlike the
        /// public ConfigurationBuilder, whose AddProduct returns the builder for chaining.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public void AddProduct(string id, ProductType type) => products.all.Add(new Product
        {
            definition = new ProductDefinition { id = id, storeSpecificId = id },
            availableToPurchase = true
        });
    }

    public static class UnityPurchasing
    {
        static bool approved;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void ApproveNextPurchase() => approved = true;

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product) => Engine.Later(() =>
            {
                if (approved)
                {
                    approved = false;
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });

            /// <summary>This store is not Apple's, so it has no Apple extensions.</summary>
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
