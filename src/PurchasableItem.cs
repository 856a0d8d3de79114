/// <summary>
/// An item that the store sells, with its price in the player's currency.
/// </summary>
public class PurchasableItem
{
    public string Id;
    public decimal priceInLocalCurrency;

    public PurchasableItem(string id, decimal priceInLocalCurrency)
    {
        Id = id;
        this.priceInLocalCurrency = priceInLocalCurrency;
    }

    public string GetPriceString()
    {
        return "¥" + priceInLocalCurrency.ToString("0.00");
    }
}
