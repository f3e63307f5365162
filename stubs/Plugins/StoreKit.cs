// Stand-in for the iOS store kit plugin and the App Store behind it (not the plugin): the store
// cannot be had here, so every purchase is answered as failed and every restore as failed. Only a
// test's own call (AnswerNextPurchasePaid) makes the next purchase of one product answer as paid.
using System;

public static class StoreKit
{
    private static string paidProductId;

    public static event Action<string> PurchaseSucceeded;
    public static event Action<string> PurchaseFailed;
    public static event Action<string> RestoreFailed;

    public static bool CanMakePayments()
    {
        return false;
    }

    public static void PurchaseProduct(string productId)
    {
        bool paid = productId != null && productId == paidProductId;
        paidProductId = null;
        Console.WriteLine("Store: " + productId + (paid ? " paid" : " not paid"));
        if (paid && PurchaseSucceeded != null)
            PurchaseSucceeded(productId);
        else if (!paid && PurchaseFailed != null)
            PurchaseFailed("Cannot connect to the store");
    }

    public static void RestoreCompletedTransactions()
    {
        if (RestoreFailed != null)
            RestoreFailed("Cannot connect to the store");
    }

    // Stand-in only, for tests: the next purchase of productId is answered as paid.
    public static void AnswerNextPurchasePaid(string productId)
    {
        paidProductId = productId;
    }
}
