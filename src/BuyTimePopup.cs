/*
 * Shows a popup for buying time extenders, the minutes a race can be extended by. Start builds
 * three buttons from the pvp time extender packs and registers each pack's count with Purchases.
 * It then requests the store's item list through a retriever that Update polls every frame. When
 * the list arrives, matching items give each button its price text and numeric price, and discount
 * labels are computed from those prices. Init and successful time-extender purchases rewrite the
 * title and the current count, with GameABTests titles taking priority over the built-in ones when
 * they are set.
 */
using UnityEngine;
using System;
using System.Text;

public class BuyTimePopup : Popup
{
    /// <summary>
    /// Keeps a time extender pack together with its three labels, indexed the same way as the
    /// packs, 0 to 2.
    /// </summary>
    private class TimeExtenderButton
    {
        public GameABTests.TimeExtenderPack pack;
        public UILabel priceLabel;
        public UILabel numTimeExtendersLabel;
        public UILabel discountLabel;

        public TimeExtenderButton(GameABTests.TimeExtenderPack pack, UILabel priceLabel, UILabel numTimeExtendersLabel, UILabel discountLabel)
        {
            this.pack = new GameABTests.TimeExtenderPack(pack);
            this.priceLabel = priceLabel;
            this.numTimeExtendersLabel = numTimeExtendersLabel;
            this.discountLabel = discountLabel;
        }
    }

    [SerializeField]
    private UILabel[] packageNumTimeExtenders;
    [SerializeField]
    private UILabel[] pricePackages;
    [SerializeField]
    private UILabel[] discounts;
    [SerializeField]
    private UILabel title;
    [SerializeField]
    private UILabel desc;

    [System.NonSerialized]
    public int timeBought; // the number of seconds we should extend the race time by

    /// <summary>
    /// Each entry stays zero until the store callback finds an item with the matching purchase id.
    /// </summary>
    private decimal[] prices = new decimal[3];
    private Purchases.ItemRetriever purchaseRetriever;
    private string openedFromMenu;
    private TimeExtenderButton[] timeExtenderButtons = new TimeExtenderButton[3];

    protected override void Start()
    {
        base.Start();

        // Unlike the rocket popup, these arrays are indexed without a length check, so each label
        // array needs at least three entries.
        pricePackages[0].text = string.Empty;
        pricePackages[1].text = string.Empty;
        pricePackages[2].text = string.Empty;

        // Index 0 takes the small pack, 1 the medium pack and every other index the large one.
        for(int i = 0; i < timeExtenderButtons.Length; i++)
        {
            GameABTests.TimeExtenderPack pack = null;
            switch(i)
            {
                case 0:
                    pack = GameABTests.pvp.timeExtenderPackSmall;
                break;

                case 1:
                    pack = GameABTests.pvp.timeExtenderPackMedium;
                break;

                default:
                    pack = GameABTests.pvp.timeExtenderPackLarge;
                break;
            }

            // Display the time extenders on the button
            timeExtenderButtons[i] = new TimeExtenderButton(pack, pricePackages[i], packageNumTimeExtenders[i], discounts[i]);
            timeExtenderButtons[i].numTimeExtendersLabel.text = string.Empty + timeExtenderButtons[i].pack.numTimeExtenders + " Minutes";
            // Tells Purchases how many time extenders this pack's purchase id grants.
            MonoSingleton<Purchases>.instance.SetTimeExtenderPurchaseCount(timeExtenderButtons[i].pack.purchaseId, timeExtenderButtons[i].pack.numTimeExtenders);
			timeExtenderButtons[i].priceLabel.text = "Buy now!";
        }

        // The success callback runs only once the list arrives; the failure callback does nothing,
        // so in that case the buttons keep "Buy now!" and show no discounts.
        purchaseRetriever = MonoSingleton<Purchases>.instance.GetAllPurchasableItems(items => {
            foreach(var item in items)
            {
                for(int i = 0; i < timeExtenderButtons.Length; i++)
                {
                    var button = timeExtenderButtons[i];
                    // Each store item is compared with all three buttons; a pack with no matching
                    // item keeps "Buy now!" and a price of 0.
                    if(button.pack.purchaseId == item.Id)
                    {
                        // grab the price and set it on the button
                        var price = item.GetPriceString();
                        button.priceLabel.text = price;
                        prices[i] = item.priceInLocalCurrency;
                    }
                }
            }
            // Runs once, after every item has been matched, so all prices found are already filled
            // in.
            UpdateDiscountLabels();
        }, () => {});
    }

    public override void OnEnter()
    {
        MonoSingleton<Purchases>.instance.AddListeners(OnPurchaseSuccessful, null, null, null);
    }

    public override void OnExit()
    {
        MonoSingleton<Purchases>.instance.RemoveListeners(OnPurchaseSuccessful, null, null, null);
    }

    private void OnDestroy()
    {
        MonoSingleton<Purchases>.instance.RemoveListeners(OnPurchaseSuccessful, null, null, null);
    }

    /// <summary>
    /// Uses the small pack's price per minute as the baseline. For example, 0.99 for 5 minutes is
    /// 0.198 per minute; a 15-minute pack at 2.49 is then worth 2.97, saves 0.48, and reads "Save
    /// 16%". A larger pack whose price was never filled, and so is still 0, reads "Save 100%".
    /// </summary>
    private void UpdateDiscountLabels()
    {
        try
        {
            float smallPackageCost = Convert.ToSingle(prices[0]);
            float costPerTime = smallPackageCost / timeExtenderButtons[0].pack.numTimeExtenders;

            for(int i = 1; i < timeExtenderButtons.Length; i++)
            {
                float currentPackageCost = Convert.ToSingle(prices[i]);
                float equivalentPackageCost = costPerTime * timeExtenderButtons[i].pack.numTimeExtenders;
                float difference = equivalentPackageCost - currentPackageCost;
                float differencePercent = (difference / equivalentPackageCost) * 100;
                // A zero small-pack price gives 0/0 = NaN, and a zero pack size gives infinity;
                // either one sends control to the catch below.
                if(float.IsNaN(differencePercent) || float.IsInfinity(differencePercent))
                {
                    throw new Exception("There's no such thing as free time");
                }
                timeExtenderButtons[i].discountLabel.text = "Save " + Mathf.RoundToInt(differencePercent) + "%";
                timeExtenderButtons[i].discountLabel.transform.parent.gameObject.SetActive(true);
            }
        }
        catch (Exception e)
        {
            // Any failure hides the discount labels of buttons 1 and 2, even if one of them was
            // already shown.
            if (!DebugSettings.instance.freeInAppPurchases) // prevent the discount labels from showing in editor with free in-app purchases
                Debug.LogException(e);
            for (int i = 1; i < timeExtenderButtons.Length; i++)
            {
                timeExtenderButtons[i].discountLabel.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The refill flag picks the title, a non-empty GameABTests title replaces it, and
    /// UpdateNumTimeExtenders then applies the same rules again.
    /// </summary>
    public void Init(bool showRefillDescription, string openedFromMenu)
    {
        this.openedFromMenu = openedFromMenu;
        if(!showRefillDescription)
        {
            title.text = "Get More Time";
        }
        else
        {
            title.text = "You're Out of Time";
        }
        desc.text = BuildHumanReadableTimeExtenderString(MonoSingleton<Purchases>.instance.GetNumberOfAvailableTimeExtenders());

        if(showRefillDescription)
        {
            if(!string.IsNullOrEmpty(GameABTests.pvp.timeExtenderPopupRefillTitle))
            {
                title.text = GameABTests.pvp.timeExtenderPopupRefillTitle;
            }
        }
        else if(!string.IsNullOrEmpty(GameABTests.pvp.timeExtenderPopupTitle))
        {
            title.text = GameABTests.pvp.timeExtenderPopupTitle;
        }

        UpdateNumTimeExtenders(showRefillDescription);
    }

    private void OnClickBuyPackage1()
    {
        BuyTimeExtenders(timeExtenderButtons[0].pack.purchaseId);
    }

    private void OnClickBuyPackage2()
    {
        BuyTimeExtenders(timeExtenderButtons[1].pack.purchaseId);
    }

    private void OnClickBuyPackage3()
    {
        BuyTimeExtenders(timeExtenderButtons[2].pack.purchaseId);
    }

    private void BuyTimeExtenders(string purchaseId)
    {
        MonoSingleton<Purchases>.instance.InitiatePurchase(purchaseId);
    }


    /// <summary>
    /// This passes false, so after a purchase the title changes to the non-refill variant even if
    /// the popup opened with the refill title.
    /// </summary>
    private void OnPurchaseSuccessful(PurchasableItem item, PurchaseReceipt receipt, bool background)
    {
        if(PurchaseId.IsTimeExtender(item.Id))
        {
            UpdateNumTimeExtenders(false);
        }
    }

    /// <summary>
    /// Zero has its own message; 1 gives "You currently have 1 minute" and 3 gives "You currently
    /// have 3 minutes".
    /// </summary>
    private string BuildHumanReadableTimeExtenderString(long numberOfTimeExtenders)
    {
        if(numberOfTimeExtenders == 0)
        {
            return "You don't have any more minutes. Buy more to keep racing!";
        }

        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("You currently have {0} minute", numberOfTimeExtenders);
        if(numberOfTimeExtenders > 1)
        {
            sb.Append("s");
        }
        return sb.ToString();
    }

    private void UpdateNumTimeExtenders(bool showRefillDescription)
    {
        if(showRefillDescription)
        {
            title.text = "You're Out of Time";
        }
        else
        {
            title.text = "Get More Time";
        }
        
        desc.text = BuildHumanReadableTimeExtenderString(MonoSingleton<Purchases>.instance.GetNumberOfAvailableTimeExtenders());

        if(showRefillDescription)
        {
            if(!string.IsNullOrEmpty(GameABTests.pvp.timeExtenderPopupRefillTitle))
            {
                title.text = GameABTests.pvp.timeExtenderPopupRefillTitle;
            }
        }
        else if(!string.IsNullOrEmpty(GameABTests.pvp.timeExtenderPopupTitle))
        {
            title.text = GameABTests.pvp.timeExtenderPopupTitle;
        }
    }

    protected override void Update()
    {
        base.Update();
        // Unity calls Start before the first Update, so purchaseRetriever has already been
        // assigned by then.
        purchaseRetriever.Poll();
    }
}
