// Stand-in for Unity IAP (UnityEngine.Purchasing), the device's billing, which can't be had. It
// answers unpaid: UnityPurchasing.Initialize hands the listener a controller holding the products
// that were added (on the next frame); InitiatePurchase leaves the purchase pending and, on the
// next frame, reports it failed (UserCancelled) through the listener. Only a test's own call,
// UnityPurchasing.TestHookPayPending, completes a pending purchase as paid (ProcessPurchase).
// No product holds a receipt until it is paid that way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum AndroidStore { GooglePlay, AmazonAppStore }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IPurchasingModule { }

    /// <summary>The store module. androidStore answers GooglePlay, so the game checks receipts.</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule gInstance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => gInstance;
        public AndroidStore androidStore { get; } = AndroidStore.GooglePlay;
    }

    // Store names for IDs.
    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class AmazonApps { public const string Name = "AmazonAppStore"; }

    /// <summary>Store-specific product ids: id per store name.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> mIds = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) mIds[s] = id; }
        internal string For(string store) => mIds.TryGetValue(store, out string id) ? id : null;
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => mIds.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IStoreConfiguration { }
    public interface IAppleConfiguration : IStoreConfiguration { string appReceipt { get; } }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> mProducts = new List<Product>();
        internal StandardPurchasingModule mModule;

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) =>
            new ConfigurationBuilder { mModule = first as StandardPurchasingModule ?? StandardPurchasingModule.Instance() };

        /// <summary>The store-specific id is the one given for the module's Android store (or the id).</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = mModule.androidStore == AndroidStore.GooglePlay ? GooglePlay.Name : AmazonApps.Name;
            mProducts.Add(new Product(new ProductDefinition(id, storeIDs?.For(store) ?? id, type)));
            return this;
        }

        /// <summary>The store configurations: the Apple one holds no app receipt.</summary>
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)new AppleConfiguration();

        sealed class AppleConfiguration : IAppleConfiguration { public string appReceipt => null; }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id; this.storeSpecificId = storeSpecificId; this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        internal ProductCollection(Product[] products) { all = products; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        static readonly List<(IStoreListener listener, Product product)> gPending = new List<(IStoreListener, Product)>();
        static int gTransaction;

        static UnityPurchasing() { EngineHost.ResetHook += () => gPending.Clear(); }

        /// <summary>Calls OnInitialized on the next frame with a controller holding the added products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, builder.mProducts.ToArray());
            Debug.Log("UnityPurchasing: initialized with " + builder.mProducts.Count + " products (no store: nothing is paid)");
            NextFrame.Run(() => listener.OnInitialized(controller, controller));
        }

        /// <summary>Test hook: completes the pending purchase of productId (any pending one when
        /// null) as paid before its next-frame failure: the product gets a receipt and the
        /// listener's ProcessPurchase runs. Returns false when nothing was pending.</summary>
        public static bool TestHookPayPending(string productId = null)
        {
            int i = gPending.FindIndex(p => productId == null || p.product.definition.id == productId);
            if (i < 0) return false;
            var (listener, product) = gPending[i];
            gPending.RemoveAt(i);
            int n = ++gTransaction;
            product.receipt = "{\"Store\":\"TestHook\",\"TransactionID\":\"test-" + n + "\",\"Payload\":\"\"}";
            Debug.Log("UnityPurchasing: test hook pays " + product.definition.id);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
            return true;
        }

        sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener mListener;
            public ProductCollection products { get; }

            public StoreController(IStoreListener listener, Product[] products)
            {
                mListener = listener;
                this.products = new ProductCollection(products);
            }

            /// <summary>Pending until the next frame, then failed as cancelled unless a test paid it.</summary>
            public void InitiatePurchase(string productId)
            {
                Product product = products.all.FirstOrDefault(p => p.definition.id == productId);
                if (product == null)
                {
                    Debug.Log("UnityPurchasing: unknown product " + productId);
                    var unknown = new Product(new ProductDefinition(productId, productId, ProductType.Consumable));
                    NextFrame.Run(() => mListener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable));
                    return;
                }
                Debug.Log("UnityPurchasing: purchase of " + productId + " pending (not paid)");
                var entry = (mListener, product);
                gPending.Add(entry);
                NextFrame.Run(() =>
                {
                    if (!gPending.Remove(entry)) return;
                    Debug.Log("UnityPurchasing: purchase of " + productId + " cancelled (not paid)");
                    mListener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                });
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

            /// <summary>There is no app receipt to refresh: answers the error callback next frame.</summary>
            public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) => NextFrame.Run(errorCallback);
        }
    }
}
