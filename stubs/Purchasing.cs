// Stand-in for Unity IAP: the store initializes at once and answers every purchase unpaid
// (OnPurchaseFailed). Only code among the tests may switch it to paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GameTests")]

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IStoreController { void InitiatePurchase(string productId); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition { public string id; }
    public class Product { public ProductDefinition definition; }
    public class PurchaseEventArgs { public Product purchasedProduct; }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, string store) { ids[store] = id; }
        public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIds) { products.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // In this stub, initialization succeeds at once inside Initialize, and the product
            // list is ignored; in Unity IAP it finishes asynchronously and can end in
            // OnInitializeFailed.
            listener.OnInitialized(new StoreController(listener), new StoreController(listener));
        }
    }

    /// <summary>The store: a purchase dialog takes the app to the background and answers unpaid.</summary>
    internal class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Set by tests alone.</summary>
        internal static bool AnswerPaid;
        static StoreController() { Engine.StaticResets.Add(() => AnswerPaid = false); }

        readonly IStoreListener listener;
        public StoreController(IStoreListener listener) { this.listener = listener; }

        public void InitiatePurchase(string productId)
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            Console.WriteLine("[Store] purchase " + productId + (AnswerPaid ? ": paid" : ": not paid"));
            Engine.SendPause(true);
            Engine.SendPause(false);
            if (AnswerPaid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
        /// <summary>
        /// Restoring always reports failure here without contacting any store, whereas Unity IAP
        /// asks the App Store to replay past purchases.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // Receipt validation lives here in the real package; the scripts only import the namespace.
    internal static class ReceiptValidationNotUsed { }
}
