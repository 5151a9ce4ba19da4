// Stand-in for the Unibill in-app billing plugin (Unibiller). It answers unpaid: a purchase request
// is printed and reported failed, and a restore restores nothing.
using System;
using UnityEngine;

public static class Unibiller
{
    public static event Action<bool> onTransactionsRestored;
    public static event Action<string> onPurchaseFailed;

    // The store reports a paid purchase of a product here. Nothing in this stand-in calls it; only a
    // test does.
    public static Action<string> onPurchaseComplete;

    public static void initiatePurchase(string productId)
    {
        Host.print("[Billing] purchase of " + productId + " requested: not paid");
        if (onPurchaseFailed != null) onPurchaseFailed(productId);
    }

    public static void restoreTransactions()
    {
        Host.print("[Billing] restore: no purchases to restore");
        if (onTransactionsRestored != null) onTransactionsRestored(true);
    }
}
