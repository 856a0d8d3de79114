/// <summary>
/// Tells the kinds of purchase ids apart by their prefixes (see GameABTests).
/// </summary>
public static class PurchaseId
{
    public static bool IsRockets(string purchaseId)
    {
        return purchaseId.StartsWith("rockets.");
    }

    public static bool IsTimeExtender(string purchaseId)
    {
        return purchaseId.StartsWith("time.");
    }
}
