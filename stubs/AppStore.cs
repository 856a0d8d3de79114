// Stand-in for the app store's billing service, which can't be had here. It lists the prices that
// it was given (none unless a test or the start gives them) and answers every purchase unpaid,
// unless a test's own call has set it to pay.
using UnityEngine;
using System.Collections.Generic;

public static class AppStore
{
    public static Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
    private static bool pays;

    public static void SetPaysForTest(bool value)
    {
        pays = value;
    }

    // The receipt text of a paid purchase, or null when it is not paid.
    public static string Purchase(string purchaseId)
    {
        Debug.Log("AppStore purchase " + purchaseId + (pays ? ": paid" : ": unpaid"));
        return pays ? "receipt " + purchaseId + " " + System.Guid.NewGuid() : null;
    }
}
