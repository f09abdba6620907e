// Stand-in for Unity IAP (UnityEngine.Purchasing) and Unity Analytics: a billing service that answers unpaid, analytics that record and send nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1 }
    public enum PurchaseProcessingResult { Complete = 0 }
    public enum InitializationFailureReason { NoProductsAvailable = 1 }
    public enum PurchaseFailureReason
    {
        ProductUnavailable = 2, PaymentDeclined = 5
    }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString ?? ""; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
        /// <summary>
        /// Always false in this stub; in Unity IAP it is true when the store holds a receipt for
        /// the product, for example an owned non-consumable.
        /// </summary>
        public bool hasReceipt => false;
        public Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition; this.metadata = metadata; this.availableToPurchase = availableToPurchase;
        }
    }

    public class ProductCollection
    {
        readonly Product[] items;
        public ProductCollection(IEnumerable<Product> products) { items = products.ToArray(); }
        public Product WithID(string id) => Array.Find(items, p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> defs = new List<ProductDefinition>();
        ConfigurationBuilder() { }

        /// <summary>
        /// The modules are ignored here; in Unity IAP they supply the stores that the builder
        /// configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            defs.RemoveAll(d => d.id == id);
            defs.Add(new ProductDefinition(id, type));
            return this;
        }

        internal List<ProductDefinition> Definitions => defs;
    }

    public static class UnityPurchasing
    {
        public const string NoPrice = "-";

        sealed class UnpaidStore : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public UnpaidStore(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            // No payment is ever taken: every purchase fails and ProcessPurchase is never called.
            public void InitiatePurchase(Product product)
            {
                bool known = product != null && products.WithID(product.definition.id) != null;
                var reason = known ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable;
                Engine.log?.Invoke("[store] purchase " + (product?.definition.id ?? "null") + " failed: " + reason);
                listener.OnPurchaseFailed(product, reason);
            }
        }

        /// <summary>
        /// Answers the listener before returning, and each product gets the price "-" and is marked
        /// purchasable; Unity IAP answers later, once the store has replied, with the store's own
        /// prices and availability.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var defs = builder.Definitions;
            if (defs.Count == 0)
            {
                Engine.log?.Invoke("[store] initialize failed: " + InitializationFailureReason.NoProductsAvailable);
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new UnpaidStore(listener, new ProductCollection(defs.Select(d => new Product(d, new ProductMetadata(NoPrice), true))));
            Engine.log?.Invoke("[store] initialized with " + defs.Count + " products (no billing: every purchase fails)");
            listener.OnInitialized(store, store);
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0
    }

    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> events = new List<(string, IDictionary<string, object>)>();

        /// <summary>
        /// Events stay in memory in events, which is emptied when the engine resets, and nothing is
        /// sent; Unity Analytics queues events for its service.
        /// </summary>
        static Analytics() { Engine.resetting += () => events.Clear(); }

        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add((customEventName, eventData));
            string extra = eventData == null || eventData.Count == 0 ? ""
                : " (" + string.Join(", ", eventData.Select(kv => kv.Key + "=" + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))) + ")";
            Engine.log?.Invoke("[analytics] " + customEventName + extra);
            // Always Ok in this stub; Unity Analytics can return other results, for example when
            // analytics is disabled.
            return AnalyticsResult.Ok;
        }
    }
}
