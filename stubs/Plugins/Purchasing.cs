// Stand-in for Unity IAP (UnityEngine.Purchasing, the classic API), used to run the game's scripts off
// the engine. A purchase is answered one second (unscaled) after it starts, when the store's payment
// sheet would close, and every payment is declined unless the host approves payments
// (UnityPurchasing.StandInApprovesPayments); non-consumables bought then stay owned until Reset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class StandardPurchasingModule
    {
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true here; Unity reports false for a product the store cannot supply.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt => definition.type == ProductType.NonConsumable && UnityPurchasing.owned.Contains(definition.id);
    }

    public class ProductCollection
    {
        readonly Product[] all;
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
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

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IGooglePlayStoreExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        // Host settings: whether the store takes payments, and the price it shows for every product.
        public static bool StandInApprovesPayments;
        public static string StandInLocalizedPrice = "0.99";

        // Ids of the non-consumables bought while payments were approved.
        internal static readonly HashSet<string> owned = new HashSet<string>();

        static UnityPurchasing()
        {
            EngineLoop.Resetting += () =>
            {
                StandInApprovesPayments = false;
                StandInLocalizedPrice = "0.99";
                owned.Clear();
            };
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.Select(d => new Product(d, new ProductMetadata(StandInLocalizedPrice))).ToArray());
            // The listener gets OnInitialized before Initialize returns, and never
            // OnInitializeFailed; Unity IAP answers later, once the store replies, and can fail.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
        {
            readonly IStoreListener listener;
            readonly Product[] all;

            internal Store(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                this.all = all;
                products = new ProductCollection(all);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Scheduler.AddAnswer(() =>
                {
                    if (!StandInApprovesPayments)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    if (product.definition.type == ProductType.NonConsumable) owned.Add(product.definition.id);
                    // The result is ignored here; Unity IAP keeps a Pending purchase and delivers
                    // it again until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }, 1.0);
            }

            public T GetExtension<T>() => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback)
            {
                foreach (Product p in all.Where(p => p.hasReceipt).ToArray())
                    listener.ProcessPurchase(new PurchaseEventArgs(p));
                callback(true);
            }
        }
    }
}
