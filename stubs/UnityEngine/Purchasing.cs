// Stand-in for the Unity IAP billing service. The store initialises with the products the
// builder adds and answers every purchase unpaid; only a test's own call to Store.Deliver hands a
// purchase to the listener, and the validator rejects every receipt (there is no receipt key).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// OnInitialized is called before this returns, whereas Unity's store reports back later,
        /// asynchronously, once the store has replied.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store.listener = listener;
            Store.controller = new Store();
            foreach (ProductDefinition definition in builder.products)
            {
                // The title is the id and the price strings are empty here, whereas Unity fills
                // metadata from the store's product data.
                Store.controller.products.all.Add(new Product
                {
                    definition = definition,
                    metadata = new ProductMetadata
                    {
                        localizedTitle = definition.id,
                        localizedDescription = "",
                        localizedPriceString = ""
                    },
                    availableToPurchase = true
                });
            }
            listener.OnInitialized(Store.controller, new Store.Extensions());
        }
    }

    /// <summary>The billing stand-in's store: every purchase is answered unpaid.</summary>
    public class Store : IStoreController
    {
        internal static IStoreListener listener;
        internal static Store controller;

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Store: purchase of " + product.definition.id + " not paid");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>For a test only: hands the listener a purchase with a receipt, as a paid one.</summary>
        public static PurchaseProcessingResult Deliver(string productId)
        {
            Product product = controller.products.WithID(productId);
            product.receipt = "{\"Store\":\"stand-in\",\"Payload\":\"\"}";
            return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        internal class Extensions : IExtensionProvider
        {
            /// <summary>
            /// Every extension comes back as the type's default, which is null for an interface
            /// such as IAppleExtensions, whereas Unity returns the current store's extension.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension
            {
                return default(T);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        /// <summary>There is no receipt key, so no receipt is ever valid.</summary>
        public object[] Validate(string receipt)
        {
            throw new IAPSecurityException("Receipt rejected: no receipt key");
        }
    }
}
