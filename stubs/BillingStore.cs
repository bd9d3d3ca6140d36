// Stand-in for the billing store (in-app purchases): it charges nobody, so every purchase answers unpaid.
// Only a test's own call (Pays, internal to the tests) makes it answer paid.
using UnityEngine;

public static class BillingStore
{
    internal static bool Pays;

    public static bool Buy(string productId)
    {
        Debug.Log("Store: " + productId + (Pays ? " paid" : " not paid"));
        return Pays;
    }
}
