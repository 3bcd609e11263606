// Stand-in for the app store's billing service: every purchase answers unpaid. Only a test's own
// call to ApproveNextPurchase makes the next one succeed.
using System;
using UnityEngine;

public static class AppStore
{
    static bool approved;

    public static void ApproveNextPurchase() => approved = true;

    public static void Purchase(string product, Action<bool> paid)
    {
        bool result = approved;
        approved = false;
        Debug.Log("store: " + product + (result ? " paid" : " not paid"));
        paid(result);
    }
}
