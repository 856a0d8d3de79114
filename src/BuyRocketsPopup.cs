/*
 * Shows a popup for buying rockets, gift packs and daily login rewards. Start builds three pack
 * buttons from the GameABTests rocket packs and registers each pack's rocket count with Purchases,
 * then replaces the label texts with fixed prices and counts. Init stores the caller's context and
 * writes the title and current rocket count. The popup listens for successful purchases while it
 * is entered and refreshes that count after a rocket purchase. The other click handlers either
 * pass a numeric code to RecvAndroidMessage.BuyBike or write PlayerPrefs reward flags and add
 * rockets, and then close the popup, which also requests an ad.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuyRocketsPopup : Popup
{
    /// <summary>
    /// Keeps a pack together with its three labels, so the buy handlers and the discount code can
    /// reach both by the same index, 0 to 2.
    /// </summary>
    private class RocketButton
    {
        public GameABTests.RocketPack pack;
        public UILabel priceLabel;
        public UILabel numRocketsLabel;
        public UILabel discountLabel;

        public RocketButton(GameABTests.RocketPack pack, UILabel priceLabel, UILabel numRocketsLabel, UILabel discountLabel)
        {
            this.pack = new GameABTests.RocketPack(pack);
            this.priceLabel = priceLabel;
            this.numRocketsLabel = numRocketsLabel;
            this.discountLabel = discountLabel;
        }
    }

    [SerializeField]
    private UILabel title;
    /// <summary>
    /// 弹框标题2
    /// </summary>
    [SerializeField]
    private UILabel title_1;
    [SerializeField]
    private UILabel desc;
    [SerializeField]
    private UILabel[] packageNumRockets;
    [SerializeField]
    private UILabel[] pricePackages;
    [SerializeField]
    private UILabel[] discounts;
    [SerializeField]
    private UILabel[] packageNumRockets_1;
    [SerializeField]
    private UILabel[] pricePackages_1;
    [SerializeField]
    private GameObject[] Packages;

    /// <summary>
    /// Uses the same indexes as rocketButtons and is read by UpdateDiscountLabels; each entry stays
    /// zero until it is assigned, and a zero small-pack price makes the discount code hide the
    /// labels.
    /// </summary>
    private decimal[] prices = new decimal[3];
    private Purchases.ItemRetriever purchaseRetriever;
    private string openedFromMenu;
    private RocketButton[] rocketButtons = new RocketButton[3];
    private Dictionary<string, string> analyticsPayload;

    public GameObject closes;

    /// <summary>
    /// The listener is added on enter and removed on exit, so only the popup currently on screen
    /// refreshes its count after a purchase.
    /// </summary>
    public override void OnEnter()
    {
        MonoSingleton<Purchases>.instance.AddListeners(OnPurchaseSuccessful, null, null, null);
    }

    public override void OnExit()
    {
        MonoSingleton<Purchases>.instance.RemoveListeners(OnPurchaseSuccessful, null, null, null);
    }

    /// <summary>
    /// Removing again on destroy keeps the callback from staying registered when the popup is
    /// destroyed without OnExit being called.
    /// </summary>
    private void OnDestroy()
    {
        MonoSingleton<Purchases>.instance.RemoveListeners(OnPurchaseSuccessful, null, null, null);
    }

    protected override void Start()
    {
        Debug.Log("_________________________________________________");
        base.Start();

        // The price labels are cleared only when there are exactly three of them; the loop below
        // accepts arrays with more entries.
        if(pricePackages.Length==3)
        {
            pricePackages[0].text = string.Empty;
            pricePackages[1].text = string.Empty;
            pricePackages[2].text =string.Empty;
        }

        // Index 0 takes the small pack, 1 the medium pack and every other index the large one; the
        // loop runs three times because rocketButtons is created with length 3.
        for(int i = 0; i < rocketButtons.Length; i++)
        {
            GameABTests.RocketPack pack = null;
            switch(i)
            {
                case 0:
                    pack = GameABTests.rocketPackSmall;
                break;

                case 1:
                    pack = GameABTests.rocketPackMedium;
                break;

                default:
                    pack = GameABTests.rocketPackLarge;
                break;
            }

            // Display the rockets on the button
            if(packageNumRockets.Length>=3&&pricePackages.Length>=3&& discounts.Length >=3)
            {
                // Buttons are built only when all three label arrays hold at least three entries;
                // otherwise the entries stay null, and OnClickBuyPackage1-3 and
                // UpdateDiscountLabels dereference them.
                rocketButtons[i] = new RocketButton(pack, pricePackages[i], packageNumRockets[i], discounts[i]);
                rocketButtons[i].numRocketsLabel.text = string.Empty + rocketButtons[i].pack.numRockets + " Rockets";
                // Tells Purchases how many rockets this pack's purchase id grants.
                MonoSingleton<Purchases>.instance.SetRocketPurchaseCount(rocketButtons[i].pack.purchaseId, rocketButtons[i].pack.numRockets);

			    rocketButtons[i].priceLabel.text = "Buy now!";
            }
        }

        // These fixed texts run after the loop, so whenever the arrays have exactly three entries
        // they replace the "Buy now!" and rocket-count texts written above.
        if(pricePackages.Length==3)
        {
            pricePackages[0].text = "1元";
            pricePackages[1].text = "10元";
            pricePackages[2].text = "19元";
        }

        if (packageNumRockets.Length == 3)
        {
            packageNumRockets[0].text =  "无限火箭";
            packageNumRockets[1].text =  "100个火箭";
            packageNumRockets[2].text =  "999个火箭";
        }
    }

    /// <summary>
    /// Compares each larger pack against the small pack's price per rocket. For example, if the
    /// small pack is 1.00 for 10 rockets, each rocket costs 0.1. A 100-rocket pack priced at 8.00
    /// is then worth 10.00, the difference is 2.00, and the label reads "Save 20%". Button 0 gets
    /// no discount label.
    /// </summary>
    private void UpdateDiscountLabels()
    {
        try
        {
            float packageSmallCost = Convert.ToSingle(prices[0]);
            float costPerRocket = packageSmallCost / rocketButtons[0].pack.numRockets;

            for(int i = 1; i < rocketButtons.Length; i++)
            {
                float currentPackageCost = Convert.ToSingle(prices[i]);
                float equivalentPackageCost = costPerRocket * rocketButtons[i].pack.numRockets;
                float difference = equivalentPackageCost - currentPackageCost;
                float differencePercent = (difference / equivalentPackageCost) * 100;
                // With a zero small-pack price the equivalent cost is 0 and the division gives
                // NaN, and a zero rocket count gives infinity; both are turned into an exception
                // so that the catch below handles them.
                if(float.IsNaN(differencePercent) || float.IsInfinity(differencePercent))
                {
                    throw new Exception("There's no such thing as free rockets");
                }
                rocketButtons[i].discountLabel.text = "Save " + Mathf.RoundToInt(differencePercent) + "%";
                rocketButtons[i].discountLabel.transform.parent.gameObject.SetActive(true);
            }
        }
        catch (Exception e)
        {
            // Any failure, including one after a label has already been shown, hides the discount
            // labels of buttons 1 and 2 by deactivating their parent objects.
            if (!DebugSettings.instance.freeInAppPurchases) // prevent the discount labels from showing in editor with free in-app purchases
                Debug.LogException(e);
            for (int i = 1; i < rocketButtons.Length; i++)
            {
                rocketButtons[i].discountLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// DoYouWannaBuyRocketsPopupDelegate calls this between CreatePopup and Push, so the title and
    /// count are in place before the popup is shown.
    /// </summary>
    public void Init(bool showRefillDescription, string openedFromMenu, Dictionary<string, string> analyticsPayload = null)
    {
        this.openedFromMenu = openedFromMenu;
        this.analyticsPayload = analyticsPayload;
        UpdateNumRockets(showRefillDescription);
    }

    private void OnClickBuyPackage1()
    {
        BuyRockets(rocketButtons[0].pack.purchaseId);
    }

    private void OnClickBuyPackage2()
    {
        BuyRockets(rocketButtons[1].pack.purchaseId);
    }

    private void OnClickBuyPackage3()
    {
        BuyRockets(rocketButtons[2].pack.purchaseId);
    }

    private void BuyRockets(string purchaseId)
    {
        MonoSingleton<Purchases>.instance.InitiatePurchase(purchaseId);
    }

    /// <summary>
    /// Only rocket purchase ids trigger a refresh, so a purchase of any other item leaves the text
    /// unchanged.
    /// </summary>
    private void OnPurchaseSuccessful(PurchasableItem item, PurchaseReceipt receipt, bool background)
    {
        if(PurchaseId.IsRockets(item.Id))
        {
            UpdateNumRockets(false);
        }
    }

    /// <summary>
    /// Zero has its own message; any other value, negatives included, goes into the second string,
    /// so 5 gives "你拥有5个火箭".
    /// </summary>
    private string BuildHumanReadableRocketString(long numberOfRockets)
    {
        if(numberOfRockets == 0)
        {
            return "你没有任何火箭";
        }
        else
        {
            return "你拥有"+numberOfRockets  + "个火箭";
        }
    }

    /// <summary>
    /// The count is read from Purchases on every call, so calling it again after a purchase shows
    /// the new total.
    /// </summary>
    private void UpdateNumRockets(bool showRefillDescription)
    {
        title.text = "购买火箭";
        desc.text = BuildHumanReadableRocketString(MonoSingleton<Purchases>.instance.GetNumberOfAvailableRockets());
    }

    /// <summary>
    /// Poll runs only while a retriever exists.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (purchaseRetriever != null)
        {
            purchaseRetriever.Poll();
        }
    }

    /// <summary>
    /// Opens this popup only when the action matches the compared button text; any other action
    /// does nothing.
    /// </summary>
    public static void DoYouWannaBuyRocketsPopupDelegate(MessagePopup popup, string action)
    {
        var popupSystem = MonoSingleton<PopupSystem>.instance;
        if (action == "是")
        {
            BuyRocketsPopup pop = popupSystem.CreatePopup<BuyRocketsPopup>("BuyRockets");
            pop.Init(false, "having_a_hard_time");
            popupSystem.Push(pop);
        }
    }

    protected override void OnClickBack()
    {
        DoBack();
    }
    /// <summary>
    /// Every path that closes the popup through DoBack, including the back button and most click
    /// handlers, requests the "Exit Buy Rockets" ad after the base close.
    /// </summary>
    protected override void DoBack()
    {
        base.DoBack();
        MonoSingleton<AdManager>.instance.ShowAd("Exit Buy Rockets", null);
    }

    /// <summary>
    /// 动态初始化弹框标题内容
    /// </summary>
    public void Initpopup(string titles,string oneProduct,string twoProduct,string threeProduct,string oneprice,string twoprice,string threeprice)
    {
        // Uses only the title and the three product texts, and needs packageNumRockets_1 to hold
        // at least three labels.
        title_1.text = titles;
        Debug.Log("___________packageNumRockets＝" + packageNumRockets.Length);
        packageNumRockets_1[0].text = oneProduct;
        packageNumRockets_1[1].text = twoProduct;
        packageNumRockets_1[2].text =
            threeProduct;
    }

    /// <summary>
    /// Shows daily-reward panel day only while today's reward is unclaimed.
    /// </summary>
    public void Initpopups(int day)                 ///刷新活动提示框
    {
        Debug.Log("---------------length=" + Packages.Length);
        // A Todaygetsuccess value of 0 means the day's reward has not been claimed; the daily
        // handlers below set it to 1. Day is a zero-based index, because OnClickoneday hides
        // Packages[0].
        if (PlayerPrefs.GetInt("Todaygetsuccess") == 0 && Packages.Length >= day)                   //是否当天登陆
        {
            Packages[day].SetActive(true);
        }
        // Reads Packages[day] whatever the flag is, so day must be a valid index in Packages.
        Debug.Log("------------------Initpopups day=" + day + "-----------------------------Packages_1 [day].name=" + Packages[day].name + "-------------------------- length=" + Packages.Length);
    }

    /// <summary>
    /// Hides the closes object if one is assigned; nothing happens when it is unset.
    /// </summary>
    public void close_login()
    {
        if (closes != null)
        {
            closes.SetActive(false);
        }
    }

    private void OnClickTel()
    {
        RecvAndroidMessage.TelPhone();
    }
    /// <summary>
    /// Each BuyBike handler sends its code and closes the popup at once, without waiting for a
    /// result here.
    /// </summary>
    private void OnClickTiLiNeed()
    {
        RecvAndroidMessage.BuyBike(8);
        DoBack();
    }
    /// <summary>
    /// Sends the same code as OnClickBuyRockets_1RMB but restarts the track before closing.
    /// </summary>
    private void OnClick1RMBRockets()
    {
        RecvAndroidMessage.BuyBike(9);
        RaceResults.RestartTrack();
        DoBack();
    }
    private void OnClickBuyRockets_1RMB()
    {
        RecvAndroidMessage.BuyBike(9);
        DoBack();
    }

    private void OnClickBuyRockets_10RMB()
    {
        RecvAndroidMessage.BuyBike(10);
        DoBack();
    }
    private void OnClickBuyRockets_19RMB()
    {
        RecvAndroidMessage.BuyBike(11);
        DoBack();
    }

    private void OnClick19RMBGIFT()
    {
        // When the gift's success flag is 1, the handler returns early, so nothing is sent and the
        // popup stays open; the three gift handlers below follow the same pattern, each with its
        // own flag.
        if (PlayerPrefs.GetInt("19RMBGIFTSuccess") == 1)
        {
            return;
        }
        RecvAndroidMessage.BuyBike(14);
        DoBack();
    }
    private void OnClick29RMBGIFT()
    {
        if (PlayerPrefs.GetInt("29RMBGIFTSuccess") == 1)
        {
            return;
        }
        RecvAndroidMessage.BuyBike(15);
        DoBack();
    }

    private void OnClick01RMBGIFT()
    {
        if (PlayerPrefs.GetInt("01RMBGIFTSuccess") == 1)
        {
            return;
        }
        RecvAndroidMessage.BuyBike(16);
        DoBack();
    }
    private void OnClick1RMBGIFT()
    {
        if (PlayerPrefs.GetInt("1RMBGIFTSuccess") == 1)
        {
            return;
        }
        RecvAndroidMessage.BuyBike(17);
        DoBack();
    }
    private void OnClickoneday()
    {
        // Setting Todaygetsuccess to 1 stops Initpopups from showing a reward panel again until
        // the flag is reset to 0.
        PlayerPrefs.SetInt("Todaygetsuccess", 1);                                          //打开每日签礼包，并获取
        Debug.Log("EverydayLogin_________________" + PlayerPrefs.GetInt("EverydayLogin"));
        MonoSingleton<Purchases>.instance.AddRocket(19);                                  //内购增加火箭
        // Stores min(TiLiNeed + 20, 20). For example, 5 becomes 25, which is over the limit, so 20
        // is stored; -10 becomes 10, which is stored as is.
        PlayerPrefs.SetInt("TiLiNeed", (PlayerPrefs.GetInt("TiLiNeed") + 20) > 20 ? 20 : (PlayerPrefs.GetInt("TiLiNeed") + 20));

        Packages[0].SetActive(false);
        DoBack();
        PlayerPrefs.GetInt("01RMBGIFTSuccess");
        PlayerPrefs.GetInt("1RMBGIFTSuccess");
    }
    private void OnClicktwoday()
    {
        PlayerPrefs.SetInt("Todaygetsuccess", 1);
        MonoSingleton<Purchases>.instance.AddRocket(199);
        PlayerPrefs.SetInt("TiLiNeed", (PlayerPrefs.GetInt("TiLiNeed") + 20) > 20 ? 20 : (PlayerPrefs.GetInt("TiLiNeed") + 20));
        Packages[1].SetActive(false);
        DoBack();
        PlayerPrefs.GetInt("01RMBGIFTSuccess");
        PlayerPrefs.GetInt("1RMBGIFTSuccess");
    }
    private void OnClickthreeday()
    {
        PlayerPrefs.SetInt("Todaygetsuccess", 1);
        // Day three sets its own reward flag and adds rockets but does not change TiLiNeed.
        PlayerPrefs.SetInt("getsuccess_ProColour", 1);
        MonoSingleton<Purchases>.instance.AddRocket(50);
        Packages[2].SetActive(false);
        DoBack();
        PlayerPrefs.GetInt("01RMBGIFTSuccess");
        PlayerPrefs.GetInt("1RMBGIFTSuccess");

    }

    private void OnClickfourday()
    {
        PlayerPrefs.SetInt("Todaygetsuccess", 1);
        // Day four adds no rockets; it sets a flag and tops up TiLiNeed.
        PlayerPrefs.SetInt("getsuccess_CarNumber", 1);
        PlayerPrefs.SetInt("TiLiNeed", (PlayerPrefs.GetInt("TiLiNeed") + 20) > 20 ? 20 : (PlayerPrefs.GetInt("TiLiNeed") + 20));
        Packages[3].SetActive(false);
        DoBack();
        PlayerPrefs.GetInt("01RMBGIFTSuccess");
        PlayerPrefs.GetInt("1RMBGIFTSuccess");
    }
    private void OnClickfiveday()
    {
        PlayerPrefs.SetInt("Todaygetsuccess", 1);
        PlayerPrefs.SetInt("TiLiNeed", (PlayerPrefs.GetInt("TiLiNeed") + 20) > 20 ? 20 : (PlayerPrefs.GetInt("TiLiNeed") + 20));
        MonoSingleton<Purchases>.instance.AddRocket(299);
        Packages[4].SetActive(false);
        DoBack();
        PlayerPrefs.GetInt("01RMBGIFTSuccess");
        PlayerPrefs.GetInt("1RMBGIFTSuccess");
    }
    private void OnClicksixday()
    {
        PlayerPrefs.SetInt("Todaygetsuccess", 1);
        PlayerPrefs.SetInt("TiLiNeed", (PlayerPrefs.GetInt("TiLiNeed") + 20) > 20 ? 20 : (PlayerPrefs.GetInt("TiLiNeed") + 20));
        MonoSingleton<Purchases>.instance.AddRocket(50);
        Packages[5].SetActive(false);
        DoBack();
        PlayerPrefs.GetInt("01RMBGIFTSuccess");
        PlayerPrefs.GetInt("1RMBGIFTSuccess");
    }
    private void OnClicksevenday()
    {
        PlayerPrefs.SetInt("Todaygetsuccess", 1);
        // Day seven sets the wuxiantili flag and adds 599 rockets, and it leaves TiLiNeed
        // unchanged.
        PlayerPrefs.SetInt("wuxiantili", 1);
        MonoSingleton<Purchases>.instance.AddRocket(599);
        Packages[6].SetActive(false);
        DoBack();
        PlayerPrefs.GetInt("01RMBGIFTSuccess");
        PlayerPrefs.GetInt("1RMBGIFTSuccess");

    }
}
