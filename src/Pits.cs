using UnityEngine;

/// <summary>
/// The garage: one item for each of the eight bikes.
/// </summary>
public class Pits : MonoBehaviour
{
    public UILabel[] bikeItems;

    /// <summary>
    /// Shows the bike owned or locked, as Purchases.PurchaseBike stored it.
    /// </summary>
    public void RefreshBikeItem(int bike)
    {
        bikeItems[bike].text = PlayerPrefs.GetInt("bikeOwned" + bike) == 1 ? "已拥有" : "未解锁";
    }
}
