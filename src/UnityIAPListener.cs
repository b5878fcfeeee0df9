/*
 * Registers one consumable store product with Unity IAP and relays purchase results to a callback.
 * The constructor starts initialization, OnInitialized stores the controller, and Purchase then
 * starts a buy whose outcome reaches the callback as true from ProcessPurchase or false from
 * OnPurchaseFailed.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class PurchaseItem
{
    public const string RemoveAds = "removeads";   
}

public class UnityIAPListener : IStoreListener
{
    private IStoreController _controller;
    private IExtensionProvider _extensions;

    private Action<bool> _onCallBackPurcahsed;

    public UnityIAPListener()
    {
        _onCallBackPurcahsed = null;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // The Google Play store uses the same id as the product id.
        builder.AddProduct(PurchaseItem.RemoveAds, ProductType.Consumable, new IDs() {
            { PurchaseItem.RemoveAds, "GooglePlay" }
        });

        UnityPurchasing.Initialize(this, builder);
    }

    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
        _extensions = extensions;
    }

    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Needs OnInitialized to have run first, since _controller stays null until then; each call
    /// replaces the previous callback.
    /// </summary>
    internal void Purchase(string myItemName, Action<bool> myOnCallBackPurchased)
    {
        _onCallBackPurcahsed = myOnCallBackPurchased;
        _controller.InitiatePurchase(myItemName);
    }

    private void DoRestoringTransactions()
    {
        _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => {
            if (result) { } else { }
        });
    }

    void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (_onCallBackPurcahsed != null)
            _onCallBackPurcahsed(false);
    }


    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
    {
        if (String.Equals(e.purchasedProduct.definition.id, PurchaseItem.RemoveAds, StringComparison.Ordinal))
        {
            Debug.LogFormat("Purchased {0}", PurchaseItem.RemoveAds);
            if (_onCallBackPurcahsed != null)
                _onCallBackPurcahsed(true);
        }

        // Complete tells Unity IAP the purchase is finished, including for ids other than the
        // registered one.
        return PurchaseProcessingResult.Complete;
    }
}
