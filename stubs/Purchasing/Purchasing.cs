// Stand-in for Unity IAP (UnityEngine.Purchasing): products, configuration, initialisation and
// purchases. UnityPurchasing.Initialize answers the listener on a later frame with a controller
// over the configured products (title, price and currency taken from the store catalogue when it
// lists the product, else empty and 0), or NoProductsAvailable when none were configured. Billing
// never takes payment: a purchase answers OnPurchaseFailed(PaymentDeclined) on a later frame,
// unless the stand-in-only StandardPurchasingModule.SetPaidForTests(true) was called (reset on
// Engine.Resetting); then the product gets a receipt {"Store","TransactionID","Payload"} whose
// Payload is the JSON {"productId","storeSpecificId","transactionId"}, and ProcessPurchase runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable is defined here; Unity IAP also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    /// <summary>
    /// Unity IAP also has Pending, which this stub lacks.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }

    /// <summary>
    /// Unity IAP has further reasons, such as PurchasingUnavailable and AppNotKnown; this stub only
    /// ever reports NoProductsAvailable.
    /// </summary>
    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        ExistingPurchasePending,
        ProductUnavailable,
        PaymentDeclined
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) : this(id, id, type)
        {
        }

        /// <summary>
        /// The type argument is dropped and there is no type property, unlike Unity IAP, whose
        /// ProductDefinition keeps it.
        /// </summary>
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The description argument is ignored and nothing exposes it, unlike Unity IAP, whose
        /// ProductMetadata has localizedDescription.
        /// </summary>
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }

        public string localizedTitle { get; private set; }

        public string isoCurrencyCode { get; private set; }

        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; internal set; }

        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        public Product[] all
        {
            get { return products; }
        }

        public Product WithID(string id)
        {
            foreach (Product product in products)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        static StandardPurchasingModule()
        {
            Engine.Resetting += () => PaidForTests = false;
        }

        internal static bool PaidForTests { get; private set; }

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }

        // Stand-in only: true makes every later purchase paid (ProcessPurchase with a receipt)
        // instead of declined. Reset to false on Engine.Resetting.
        public static void SetPaidForTests(bool paid)
        {
            PaidForTests = paid;
        }

        // The store this platform buys from, as named in the catalogue's store IDs.
        internal static string StoreName
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return "GooglePlay";
                    case RuntimePlatform.IPhonePlayer:
                        return "AppleAppStore";
                    case RuntimePlatform.OSXPlayer:
                        return "MacAppStore";
                    default:
                        return "fake";
                }
            }
        }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        // store name -> the product's id in that store
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                ids[store] = id;
            }
        }

        internal string For(string store)
        {
            return ids.TryGetValue(store, out string id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The modules are ignored; in Unity IAP they supply the store implementations.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs?.For(StandardPurchasingModule.StoreName) ?? id;
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<ProductDefinition> definitions = new List<ProductDefinition>(builder.products);
            Later(() =>
            {
                if (definitions.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Dictionary<string, ProductCatalogItem> catalogue = new Dictionary<string, ProductCatalogItem>();
                foreach (ProductCatalogItem item in ProductCatalog.LoadDefaultCatalog().allProducts)
                {
                    if (item.id != null)
                    {
                        catalogue[item.id] = item;
                    }
                }
                List<Product> products = new List<Product>();
                foreach (ProductDefinition definition in definitions)
                {
                    catalogue.TryGetValue(definition.id, out ProductCatalogItem item);
                    products.Add(new Product(definition, Metadata(item)));
                }
                StoreController controller = new StoreController(listener, new ProductCollection(products.ToArray()));
                listener.OnInitialized(controller, controller);
            });
        }

        internal static void Later(Action action)
        {
            new AsyncOperation().Begin(action);
        }

        private static ProductMetadata Metadata(ProductCatalogItem item)
        {
            if (item == null)
            {
                return new ProductMetadata("", "", "", "", 0m);
            }
            string currency = string.IsNullOrEmpty(item.isoCurrencyCode) ? "USD" : item.isoCurrencyCode;
            string amount = item.price.ToString("0.00", CultureInfo.InvariantCulture);
            // Unity IAP takes the price string from the store; here it is built, so a price of
            // 4.99 with no currency gives "$4.99" and with EUR gives "4.99 EUR".
            string priceString = currency == "USD" ? "$" + amount : amount + " " + currency;
            return new ProductMetadata(priceString, item.title, "", currency, item.price);
        }

        // The controller handed to the listener; also its extension provider.
        private sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;
            private bool purchasing;
            private int transactions;

            internal StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (product == null)
                {
                    Debug.LogWarning("Unity IAP: InitiatePurchase called with a null product");
                    return;
                }
                if (purchasing)
                {
                    Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                    return;
                }
                if (!product.availableToPurchase || products.WithID(product.definition.id) != product)
                {
                    Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                    return;
                }
                purchasing = true;
                Later(() =>
                {
                    purchasing = false;
                    if (!StandardPurchasingModule.PaidForTests)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    transactions++;
                    string transactionId = "transaction-" + transactions;
                    string payload = JsonConvert.SerializeObject(new Dictionary<string, string>
                    {
                        { "productId", product.definition.id },
                        { "storeSpecificId", product.definition.storeSpecificId },
                        { "transactionId", transactionId }
                    });
                    product.receipt = JsonConvert.SerializeObject(new Dictionary<string, string>
                    {
                        { "Store", StandardPurchasingModule.StoreName },
                        { "TransactionID", transactionId },
                        { "Payload", payload }
                    });
                    // The returned result is ignored, whereas Unity IAP uses it to decide whether
                    // to finish the transaction.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                if (this is T extension)
                {
                    return extension;
                }
                throw new ArgumentException("Unity IAP stand-in: no store extension " + typeof(T).Name);
            }

            // Nothing was ever bought, and no store is reached: answers false on a later frame.
            public void RestoreTransactions(Action<bool> callback)
            {
                Later(() => callback?.Invoke(false));
            }
        }
    }
}
