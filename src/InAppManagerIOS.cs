/// <summary>
/// Purchases through the iOS store kit plugin; its answers are passed on as InApp's events.
/// </summary>
public class InAppManagerIOS : InAppManagerBase
{
    void OnEnable()
    {
        StoreKit.PurchaseSucceeded += OnPurchaseSucceeded;
        StoreKit.PurchaseFailed += OnPurchaseFailed;
        StoreKit.RestoreFailed += OnRestoreFailed;
    }

    void OnDisable()
    {
        StoreKit.PurchaseSucceeded -= OnPurchaseSucceeded;
        StoreKit.PurchaseFailed -= OnPurchaseFailed;
        StoreKit.RestoreFailed -= OnRestoreFailed;
    }

    public override void PurchaseProduct(string bundleId)
    {
        StoreKit.PurchaseProduct(bundleId);
    }

    public override void RestoreTransactions()
    {
        StoreKit.RestoreCompletedTransactions();
    }

    public override bool CanMakePurcheses()
    {
        return StoreKit.CanMakePayments();
    }
}
