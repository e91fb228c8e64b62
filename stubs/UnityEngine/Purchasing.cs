// Stand-in for Unity Purchasing (the in-app store), written for this project from how src calls it;
// not Unity's code. The store always answers unpaid: a purchase fails with PaymentDeclined and a
// restore fails. Only a test may make purchases pay, by setting UnityPurchasing.TestPurchasesSucceed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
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
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public string localizedTitle;
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;

        public override string ToString() => definition.id;
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();

        internal void Add(Product product) => all.Add(product);

        public Product WithID(string id) => all.Find(p => p.definition.id == id);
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
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition { id = id, storeSpecificId = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Nothing but a test sets this; when true a purchase is paid and handed to ProcessPurchase.
        public static bool TestPurchasesSucceed;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            foreach (ProductDefinition definition in builder.Products)
            {
                // The title is the product id and the price is fixed text, not metadata fetched
                // from a store.
                store.products.Add(new Product
                {
                    definition = definition,
                    metadata = new ProductMetadata { localizedTitle = definition.id, localizedPriceString = "N/A" },
                    availableToPurchase = true
                });
            }
            Debug.Log("Store: initialized with " + builder.Products.Count + " product(s)");
            // OnInitialized runs synchronously inside Initialize, and ProcessPurchase or
            // OnPurchaseFailed run inside InitiatePurchase; in Unity these callbacks arrive later,
            // after the store answers.
            listener.OnInitialized(store, store);
        }
    }

    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        readonly ProductCollection collection = new ProductCollection();

        public StandInStore(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products => collection;

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Store: purchase of " + product.definition.id + " started");
            if (UnityPurchasing.TestPurchasesSucceed)
            {
                Debug.Log("Store: purchase of " + product.definition.id + " paid (test switch)");
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            else
            {
                Debug.Log("Store: purchase of " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store: restore asked, nothing was paid, restore fails");
            EngineHost.Later(() => callback(false));
        }
    }
}
