using System;
using UnityEngine;

/// <summary>
/// The platform store as InApp sees it: purchase and restore requests, and the store's answers as
/// events. The platform managers pass their store's answers on through the On* methods.
/// </summary>
public abstract class InAppManagerBase : MonoBehaviour
{
    public event Action<string> PurchaseFailed;
    public event Action<string> PurchaseSucceced;
    public event Action<string> PurchaseCancelled;
    public event Action<string> transactionRestoreFailedEvent;
    public event Action transactionsRestoredEvent;

    public abstract void PurchaseProduct(string bundleId);

    public abstract void RestoreTransactions();

    public abstract bool CanMakePurcheses();

    protected void OnPurchaseSucceeded(string bundleId)
    {
        if (PurchaseSucceced != null)
        {
            PurchaseSucceced(bundleId);
        }
    }

    protected void OnPurchaseFailed(string error)
    {
        if (PurchaseFailed != null)
        {
            PurchaseFailed(error);
        }
    }

    protected void OnRestoreFailed(string error)
    {
        if (transactionRestoreFailedEvent != null)
        {
            transactionRestoreFailedEvent(error);
        }
    }
}
