/// <summary>
/// The store's proof of a paid purchase.
/// </summary>
public class PurchaseReceipt
{
    public string purchaseId;
    public string receipt;

    public PurchaseReceipt(string purchaseId, string receipt)
    {
        this.purchaseId = purchaseId;
        this.receipt = receipt;
    }
}
