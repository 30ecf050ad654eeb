/*
 * Wraps Unity IAP as a lazily created singleton store listener. Initialize loads product records
 * from a resource, registers each with Google Play, Apple and Amazon ids, and starts
 * UnityPurchasing with this object as the listener. The store callbacks OnInitialized,
 * ProcessPurchase and OnPurchaseFailed validate receipts with a CrossPlatformValidator on Google
 * Play and Apple platforms, and report outcomes as MsgPurchaseResult messages rather than return
 * values. BuyProduct, RefreshReceipt and IsSubscriptionValid use the controller, extensions and
 * validator stored in OnInitialized, so initialization must have completed first. HandleLog passes
 * every log line on to an optional mLogEvent subscriber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : IStoreListener
{
    // Singletons
    private static IAPManager _instance;
    public delegate void OnLog(string logMsg);
    public OnLog mLogEvent;

    public delegate void OnPurchaseComplete(bool result, PurchasablesInfo product, string errorMsg);
    public delegate void OnRestorePurchasesComplete(bool result);

    private IStoreController mStoreController;
    private IExtensionProvider mExtensions;
    private IAppleExtensions mAppleExtensions;

    private bool mReadyToPurchase;

    CrossPlatformValidator mValidator;

    OnPurchaseComplete mOnPurchaseComplete;
    OnRestorePurchasesComplete mOnRestorePurchasesComplete;

    PurchasablesInfoList mPurchaseList;
    PurchasablesInfo mProductInfo;

    bool mIsGooglePlayStoreSelected;

    /// <summary>
    /// Created on first access and held in the static field, so every caller shares one listener.
    /// </summary>
    public static IAPManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPManager();
            }
            return _instance;
        }
    }

    public void Initialize()
    {
        mPurchaseList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Only Android builds set to the Google Play store count as Google Play. This flag and the
        // Apple platform checks decide whether receipts are validated locally.
        mIsGooglePlayStoreSelected =
            Application.platform == RuntimePlatform.Android &&
            StandardPurchasingModule.Instance().androidStore == AndroidStore.GooglePlay;

        int size = mPurchaseList.GetNumItems();
        for (int i = 0; i < size; i++)
        {
            PurchasablesInfo p = mPurchaseList.GetItem(i);
            // Products missing an iOS or Google id are skipped and never registered. Each
            // registered product's id is its UUID as a string, which is the same id BuyProduct
            // later passes to InitiatePurchase.
            if (string.IsNullOrEmpty(p.mIosId))
            {
                continue;
            }

            if (string.IsNullOrEmpty(p.mGoogleId))
            {
                continue;
            }

            // A false mConsumable maps to NonConsumable; this loop never registers a Subscription
            // type.
            ProductType type = ProductType.Consumable;
            if (!p.mConsumable)
            {
                type = ProductType.NonConsumable;
            }

            Debug.Log("adding: " + p.mUUID + " goog: " + p.mGoogleId);
            builder.AddProduct(p.mUUID.ToString(), type, new IDs()
            {
                {p.mGoogleId, GooglePlay.Name},
                {p.mIosId, AppleAppStore.Name},
                {p.mAmazonId, AmazonApps.Name}
            });
        }

        HandleLog("Initializing IAP Manager");
        // Initialization is asynchronous: the store answers later through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    private void HandleLog(string msg)
    {
        Debug.Log(msg);
        if (mLogEvent != null)
        {
            mLogEvent(msg);
        }
    }

    /// <summary>
    /// Stores the controller and extensions and marks purchasing as ready. It then registers
    /// deferred-purchase logging for Apple and builds the receipt validator from the Google Play
    /// and Apple tangle data and the application identifier.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        HandleLog("OnInitialized: ");
        mStoreController = controller;
        mExtensions = extensions;

        mReadyToPurchase = true;

        mAppleExtensions = mExtensions.GetExtension<IAppleExtensions>();
        mAppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        mValidator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
            Application.identifier);

        HandleLog("Complete");
    }

    public void RefreshReceipt()
    {
        HandleLog("Refreshing Receipt:");
        mAppleExtensions.RefreshAppReceipt(OnRefreshSuccess, OnRefreshFail);
    }

    void OnRefreshSuccess(string response)
    {
        HandleLog("On Refresh Success");
        HandleLog(response);
    }

    void OnRefreshFail()
    {
        HandleLog("On Refresh Fail");
    }

    void OnTransactionsRestored(bool result)
    {
        if (result)
        {
            HandleLog("Transactions restored initiated.  Purchases will show up through the purchase logic");
        }
        else
        {
            HandleLog("Transactions restored failed to initiate.");
        }

        MsgPurchaseRestoreProcessing.Send(result);
    }

    void OnDeferred(Product item)
    {
        HandleLog("Purchase deferred (Parental check): " + item.definition.id);
    }

    /// <summary>
    /// Only logs the reason. mReadyToPurchase is never set here, so IsReadyToPurchase keeps
    /// returning false unless OnInitialized runs.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        HandleLog("OnInitiliziedFailed: " + error.ToString());
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                break;
        }
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        HandleLog("OnPurchaseFailed");

        string reason;
        switch (p)
        {
            case PurchaseFailureReason.PurchasingUnavailable:
                reason = "The system purchasing feature is unavailable.";
                break;
            case PurchaseFailureReason.ExistingPurchasePending:
                reason = "A purchase was already in progress when a new purchase was requested.";
                break;
            case PurchaseFailureReason.ProductUnavailable:
                reason = "The product is not available to purchase on the store.";
                break;
            case PurchaseFailureReason.SignatureInvalid:
                reason = "Signature validation of the purchase's receipt failed.";
                break;
            case PurchaseFailureReason.UserCancelled:
                reason = "The user opted to cancel rather than proceed with the purchase.";
                break;
            case PurchaseFailureReason.PaymentDeclined:
                reason = "There was a problem with the payment.";
                break;
            // A duplicate transaction whose receipt passes HasValidReceipt is reported as a
            // success under its store-specific id, and no failure is sent. Otherwise it falls
            // through to the failure report, which uses definition.id.
            case PurchaseFailureReason.DuplicateTransaction:
                reason = "Duplicate Transaction.";
                if (HasValidReceipt(i))
                {
                    HandleLog("duplication transaction, sending success: " + i.definition.storeSpecificId);
                    MsgPurchaseResult.Send(true, i.definition.storeSpecificId, string.Empty);
                    return;
                }
                break;
            case PurchaseFailureReason.Unknown:
            default:
                reason = "A catch-all for unrecognized purchase problems.";
                break;
        }

        HandleLog("OnPurchaseFailed: " + reason);
        MsgPurchaseResult.Send(false, i.definition.id, reason);
    }

    /// <summary>
    /// On platforms other than Google Play and Apple ones there is no local check, so this returns
    /// true. Otherwise it needs a validator and a receipt, and returns true only if a validated
    /// entry names this product's store-specific id; a validation exception gives false.
    /// </summary>
    private bool HasValidReceipt(Product product)
    {
        if (!(mIsGooglePlayStoreSelected ||
              Application.platform == RuntimePlatform.IPhonePlayer ||
              Application.platform == RuntimePlatform.OSXPlayer ||
              Application.platform == RuntimePlatform.tvOS))
        {
            return true;
        }

        if (mValidator == null || !product.hasReceipt)
        {
            return false;
        }

        try
        {
            foreach (IPurchaseReceipt productReceipt in mValidator.Validate(product.receipt))
            {
                if (productReceipt.productID == product.definition.storeSpecificId)
                {
                    return true;
                }
            }
        }
        catch (IAPSecurityException)
        {
            HandleLog("Invalid receipt");
        }

        return false;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        HandleLog("Process Purchase");
        // On Google Play and Apple platforms, every product id in the validated receipt gets its
        // own success message, since one receipt can list several. An invalid receipt sends a
        // single failure with an empty product id. On other platforms the store-specific id is
        // reported as is.
        bool validPurchase = true;
        List<string> productIds = new List<string>();
        // check google and apple stores
        if (mIsGooglePlayStoreSelected ||
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.tvOS)
        {
            try
            {
                var result = mValidator.Validate(e.purchasedProduct.receipt);
                HandleLog("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    HandleLog(productReceipt.productID);
                    HandleLog(productReceipt.purchaseDate.ToString());
                    HandleLog(productReceipt.transactionID);
                    productIds.Add(productReceipt.productID);
                }
            }
            catch (IAPSecurityException)
            {
                HandleLog("Invalid receipt, not unlocking content");
                MsgPurchaseResult.Send(false, string.Empty, "Invalid receipt, not unlocking content");
                validPurchase = false;
            }
        }
        else
        {
            HandleLog(e.purchasedProduct.definition.storeSpecificId);
            productIds.Add(e.purchasedProduct.definition.storeSpecificId);
        }

        if (validPurchase)
        {
            HandleLog("Valid Purchase: items " + productIds.Count);
            foreach (string pid in productIds)
            {
                Debug.Log("valid purchase for: " + pid);
                MsgPurchaseResult.Send(true, pid, string.Empty);
            }
        }

        // Complete is returned in every case, including an invalid receipt, which tells Unity IAP
        // that the transaction is finished.
        HandleLog("Returning Complete");
        return PurchaseProcessingResult.Complete;
    }

    public bool IsReadyToPurchase()
    {
        return mReadyToPurchase;
    }

    public void BuyProduct(uint itemUuid)
    {
        HandleLog("Buying product: " + itemUuid);
        mProductInfo = mPurchaseList.FindItemByUuid(itemUuid);

        string prodId = string.Empty;

        prodId = mProductInfo.mGoogleId;

        Debug.Log("Prod Id: " + prodId);

        // A non-consumable that already has a receipt passing validation is reported as owned, and
        // no purchase starts. A receipt that throws during validation falls through to a normal
        // purchase.
        foreach (Product product in mStoreController.products.all)
        {
            if (product.definition.id == prodId && product.hasReceipt &&
                product.definition.type != ProductType.Consumable)
            {
                try
                {
                    var result = mValidator.Validate(product.receipt);
                    HandleLog("Receipt is valid. Contents:");
                    foreach (IPurchaseReceipt productReceipt in result)
                    {
                        HandleLog(productReceipt.productID);
                        HandleLog(productReceipt.purchaseDate.ToString());
                        HandleLog(productReceipt.transactionID);
                    }

                    HandleLog("Already own: " + prodId);
                    MsgPurchaseResult.Send(true, prodId, string.Empty);
                    return;
                }
                catch (IAPSecurityException)
                {
                    HandleLog("Invalid receipt, can still attempt buy");
                }
            }
        }

        // The purchase starts under the UUID string registered in Initialize; its outcome arrives
        // later through ProcessPurchase or OnPurchaseFailed.
        mStoreController.InitiatePurchase(itemUuid.ToString());
    }

    public void RestorePurchases(OnRestorePurchasesComplete purchInitCallback)
    {
        mOnRestorePurchasesComplete = purchInitCallback;
        HandleLog("Calling Restore Purchases");
    }

    /// <summary>
    /// When an Apple app receipt is present, it is decoded from Base64 and its subscription expiry
    /// dates are logged. The method then returns true for the first Subscription product with this
    /// id whose receipt validates, and false otherwise.
    /// </summary>
    public bool IsSubscriptionValid(string productId)
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        IAppleConfiguration apple = builder.Configure<IAppleConfiguration>();
        if (apple.appReceipt != null)
        {
            var receiptBytes = Convert.FromBase64String(apple.appReceipt);
            var result = new AppleValidator(AppleTangle.Data()).Validate(receiptBytes);

            foreach (AppleInAppPurchaseReceipt item in result.inAppPurchaseReceipts)
            {
                HandleLog("expire: " + item.subscriptionExpirationDate);
            }
        }

        foreach (Product product in mStoreController.products.all)
        {
            if (product.definition.id == productId && product.hasReceipt && product.definition.type ==
                ProductType.Subscription)
            {
                try
                {
                    var result = mValidator.Validate(product.receipt);
                    HandleLog("Receipt is valid. Contents:");
                    foreach (IPurchaseReceipt productReceipt in result)
                    {
                        HandleLog(productReceipt.productID);
                        HandleLog(productReceipt.purchaseDate.ToString());
                        HandleLog(productReceipt.transactionID);
                    }

                    HandleLog("Subscription Valid: " + productId);
                    return true;
                }
                catch (IAPSecurityException)
                {
                    HandleLog("Invalid receipt");
                }
            }
        }

        return false;
    }
}
