using UnityEngine;

/// <summary>
/// Purchases through the Android billing plugin over JNI; the plugin answers by UnitySendMessage
/// to this object's On* methods (the base class's). Reached only on an Android player.
/// </summary>
public class InAppManagerAndroid : InAppManagerBase
{
    private AndroidJavaObject billing;

    void Awake()
    {
        billing = new AndroidJavaObject("com.example.billing.BillingPlugin", gameObject.name);
    }

    public override void PurchaseProduct(string bundleId)
    {
        billing.Call("purchase", bundleId);
    }

    public override void RestoreTransactions()
    {
        billing.Call("restoreTransactions");
    }

    public override bool CanMakePurcheses()
    {
        return billing.Call<bool>("isBillingSupported");
    }
}
