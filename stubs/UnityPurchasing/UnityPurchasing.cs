// Stand-in for Unity Purchasing (UnityEngine.Purchasing) with a store that answers unpaid: a purchase fails unless a test sets UnityPurchasing.TestPaysPurchases.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule sInstance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return sInstance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> mProducts = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            mProducts.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public readonly string localizedPriceString;

        public ProductMetadata(string priceString) { localizedPriceString = priceString; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;

        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        readonly Dictionary<string, Product> mByID = new Dictionary<string, Product>();

        internal ProductCollection(List<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
                mByID[definition.id] = new Product(definition, new ProductMetadata("$0.01"));
        }

        public Product WithID(string id)
        {
            Product product;
            mByID.TryGetValue(id, out product);
            return product;
        }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        /// <summary>Only a test sets this: the next purchases are paid.</summary>
        public static bool TestPaysPurchases;

        class FakeStore : IStoreController, IExtensionProvider
        {
            readonly IStoreListener mListener;

            public ProductCollection products { get; }

            public FakeStore(IStoreListener listener, ConfigurationBuilder builder)
            {
                mListener = listener;
                products = new ProductCollection(builder.mProducts);
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) != product)
                    mListener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else if (TestPaysPurchases)
                    mListener.ProcessPurchase(new PurchaseEventArgs(product));
                else
                    mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.mProducts.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            FakeStore store = new FakeStore(listener, builder);
            // Here OnInitialized runs before Initialize returns; the real Unity Purchasing answers
            // later, asynchronously.
            listener.OnInitialized(store, store);
        }
    }
}
