/*
 * Routes in-app purchase and restore requests from anywhere in the game to one platform-specific
 * manager. Awake adds that manager as a component on Android or iPhone and stores it in a static
 * field. On any other platform the field stays null, so every static call only logs and then does
 * nothing or returns false. Each request subscribes its result handlers just before calling the
 * manager, and each handler detaches the group, so handlers fire once per request. A successful
 * purchase is applied to the current profile, which is then saved.
 */
using UnityEngine;

public class InApp : MonoBehaviour
{
    /// <summary>
    /// Shared by all the static methods and set only in Awake, so calls made before an InApp
    /// component has woken find it null.
    /// </summary>
    static private InAppManagerBase InAppManager = null;
    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android) {
            InAppManager = gameObject.AddComponent<InAppManagerAndroid>();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            InAppManager = gameObject.AddComponent<InAppManagerIOS>();
        }
    }

    static public void Purchase(string bundleId)
    {
        if (InAppManager != null) {
            // The category reads, for example, "In-app on Android", the same prefix every result
            // handler below logs under.
            Analytics.LogEvent("In-app on " + Application.platform, "Purchase", bundleId);

            // Removing before adding keeps exactly one subscription even when Purchase is called
            // again before the previous request reports back.
            InAppManager.PurchaseFailed -= InAppManager_PurchaseFailed;
            InAppManager.PurchaseFailed += InAppManager_PurchaseFailed;

            InAppManager.PurchaseSucceced -= InAppManager_PurchaseSucceced;
            InAppManager.PurchaseSucceced += InAppManager_PurchaseSucceced;

            InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
            InAppManager.PurchaseCancelled += InAppManager_PurchaseCanceled;

            InAppManager.PurchaseProduct(bundleId);
        }
        else {
            Debug.LogError("Error: Can't make purchase - no manager added");
        }
    }

    static public void RestoreTransactions()
    {
        if (InAppManager  != null) {
            InAppManager.transactionRestoreFailedEvent -= InAppManager_transactionRestoreFailedEvent;
            InAppManager.transactionRestoreFailedEvent += InAppManager_transactionRestoreFailedEvent;

            InAppManager.transactionsRestoredEvent -= InAppManager_transactionsRestoredEvent;
            InAppManager.transactionsRestoredEvent += InAppManager_transactionsRestoredEvent;
	
            InAppManager.RestoreTransactions();
        }
        else {
            Debug.LogError("Error: Can't RestoreTransactions - no manager added");
        }
    }

    static public bool CanMakePurchase()
    {
        if (InAppManager != null) {
            return InAppManager.CanMakePurcheses();
        }

        Debug.LogWarning("Can't make purchases - platform in-app manager unavailable");
        return false;
    }

    /// <summary>
    /// Restore completion and restore failure both detach the restore handlers and the cancel
    /// handler, but leave any purchase success and failure handlers attached.
    /// </summary>
    static void InAppManager_transactionsRestoredEvent()
    {
        InAppManager.transactionRestoreFailedEvent -= InAppManager_transactionRestoreFailedEvent;
        InAppManager.transactionsRestoredEvent -= InAppManager_transactionsRestoredEvent;

        InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
        Analytics.LogEvent("In-app on " + Application.platform, "Transactions restored", "ok");
    }

    static void InAppManager_transactionRestoreFailedEvent (string obj)
    {
        InAppManager.transactionRestoreFailedEvent -= InAppManager_transactionRestoreFailedEvent;
        InAppManager.transactionsRestoredEvent -= InAppManager_transactionsRestoredEvent;
        InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
        Analytics.LogEvent("In-app on " + Application.platform, "Transactions restored failed", obj);
    }

    static void InAppManager_PurchaseSucceced(string obj)
    {
        InAppManager.PurchaseSucceced -= InAppManager_PurchaseSucceced;
        InAppManager.PurchaseFailed -= InAppManager_PurchaseFailed;
        InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;

        Analytics.LogEvent("In-app on " + Application.platform, "Purchase succeed", obj);

        // The string sent with the success event is used as the bundle to look up, so it must
        // match a bundle known to Product; the purchase is applied to Profile.Current, and the
        // profile is saved straight away.
        var product = Product.GetProductBybundle(obj);
        product.ProcessPurchase(Profile.Current);
        Profile.Current.Save();
    }

    /// <summary>
    /// Failure and cancellation only detach the purchase handlers and log; nothing in the profile
    /// changes.
    /// </summary>
    static void InAppManager_PurchaseFailed(string obj)
    {
        InAppManager.PurchaseFailed -= InAppManager_PurchaseFailed;
        InAppManager.PurchaseSucceced -= InAppManager_PurchaseSucceced;
        InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
        Analytics.LogEvent("In-app on " + Application.platform, "Purchase failed", obj);
    }

    static void InAppManager_PurchaseCanceled(string obj)
    {
        InAppManager.PurchaseFailed -= InAppManager_PurchaseFailed;
        InAppManager.PurchaseSucceced -= InAppManager_PurchaseSucceced;
        InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
        Analytics.LogEvent("In-app on " + Application.platform, "Purchase canceled", obj);
    }
}
