using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's rockets, time extenders and bikes, kept in PlayerPrefs, and the purchases made
/// through the app store.
/// </summary>
public class Purchases : MonoSingleton<Purchases>
{
    /// <summary>
    /// Hands the store's items to onSuccess once, or calls onFailure once when the store lists none.
    /// </summary>
    public class ItemRetriever
    {
        private Action<List<PurchasableItem>> onSuccess;
        private Action onFailure;
        private bool done;

        public ItemRetriever(Action<List<PurchasableItem>> onSuccess, Action onFailure)
        {
            this.onSuccess = onSuccess;
            this.onFailure = onFailure;
        }

        public void Poll()
        {
            if (done)
            {
                return;
            }
            done = true;
            List<PurchasableItem> items = new List<PurchasableItem>();
            foreach (KeyValuePair<string, decimal> price in AppStore.prices)
            {
                items.Add(new PurchasableItem(price.Key, price.Value));
            }
            if (items.Count > 0)
            {
                onSuccess(items);
            }
            else
            {
                onFailure();
            }
        }
    }

    private Dictionary<string, int> rocketPurchaseCounts = new Dictionary<string, int>();
    private Dictionary<string, int> timeExtenderPurchaseCounts = new Dictionary<string, int>();
    private Action<PurchasableItem, PurchaseReceipt, bool> onSuccess;
    private Action<PurchasableItem> onCancelled;
    private Action<PurchasableItem, string> onFailed;
    private Action<PurchasableItem> onDeferred;

    public int GetNumberOfAvailableRockets()
    {
        return PlayerPrefs.GetInt("numRockets");
    }

    public void AddRocket(int count)
    {
        PlayerPrefs.SetInt("numRockets", GetNumberOfAvailableRockets() + count);
    }

    public int GetNumberOfAvailableTimeExtenders()
    {
        return PlayerPrefs.GetInt("numTimeExtenders");
    }

    /// <summary>
    /// Marks the bike owned; Pits shows it so.
    /// </summary>
    public void PurchaseBike(int bike)
    {
        PlayerPrefs.SetInt("bikeOwned" + bike, 1);
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// How many rockets a paid purchaseId credits.
    /// </summary>
    public void SetRocketPurchaseCount(string purchaseId, int numRockets)
    {
        rocketPurchaseCounts[purchaseId] = numRockets;
    }

    /// <summary>
    /// How many time extenders a paid purchaseId credits.
    /// </summary>
    public void SetTimeExtenderPurchaseCount(string purchaseId, int numTimeExtenders)
    {
        timeExtenderPurchaseCounts[purchaseId] = numTimeExtenders;
    }

    public void AddListeners(Action<PurchasableItem, PurchaseReceipt, bool> success, Action<PurchasableItem> cancelled, Action<PurchasableItem, string> failed, Action<PurchasableItem> deferred)
    {
        onSuccess += success;
        onCancelled += cancelled;
        onFailed += failed;
        onDeferred += deferred;
    }

    public void RemoveListeners(Action<PurchasableItem, PurchaseReceipt, bool> success, Action<PurchasableItem> cancelled, Action<PurchasableItem, string> failed, Action<PurchasableItem> deferred)
    {
        onSuccess -= success;
        onCancelled -= cancelled;
        onFailed -= failed;
        onDeferred -= deferred;
    }

    /// <summary>
    /// Asks the store. Unpaid, the failed listeners hear it and nothing is credited; paid, the
    /// registered rockets or time extenders are credited and saved before the success listeners
    /// hear it.
    /// </summary>
    public void InitiatePurchase(string purchaseId)
    {
        decimal price;
        AppStore.prices.TryGetValue(purchaseId, out price);
        PurchasableItem item = new PurchasableItem(purchaseId, price);
        string receipt = AppStore.Purchase(purchaseId);
        if (receipt == null)
        {
            if (onFailed != null)
            {
                onFailed(item, "not paid");
            }
            return;
        }
        int count;
        if (rocketPurchaseCounts.TryGetValue(purchaseId, out count))
        {
            AddRocket(count);
        }
        if (timeExtenderPurchaseCounts.TryGetValue(purchaseId, out count))
        {
            PlayerPrefs.SetInt("numTimeExtenders", GetNumberOfAvailableTimeExtenders() + count);
        }
        Save();
        if (onSuccess != null)
        {
            onSuccess(item, new PurchaseReceipt(purchaseId, receipt), false);
        }
    }

    public ItemRetriever GetAllPurchasableItems(Action<List<PurchasableItem>> onSuccess, Action onFailure)
    {
        return new ItemRetriever(onSuccess, onFailure);
    }
}
