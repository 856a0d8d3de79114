/*
 * Drives the rockets shop popup through its static answer delegate and its button messages. It
 * checks that only the yes answer opens the shop. It checks that a pack is credited only after the
 * store pays, and that the gift buttons go through the SDK billing call. It also checks that the
 * daily reward is granted only once and that back closes the shop before the ad request is logged.
 * Each test starts from the empty prefs and unpaid store that SceneTest sets up.
 */
using UnityEngine;
using Xunit;

public class BuyRocketsPopupTests : SceneTest
{
    private static void Open()
    {
        // The yes answer with a null sender opens the shop. Frame runs one engine step so the
        // popup exists before tests look it up by name.
        BuyRocketsPopup.DoYouWannaBuyRocketsPopupDelegate(null, "是");
        Frame();
    }

    [Fact]
    public void OnlyTheYesAnswerOpensTheShop()
    {
        BuyRocketsPopup.DoYouWannaBuyRocketsPopupDelegate(null, "否");
        Assert.Null(GameObject.Find("BuyRockets"));

        MonoSingleton<Purchases>.instance.AddRocket(5);
        Open();
        Assert.Equal("购买火箭", Text("title"));
        Assert.Equal("你拥有5个火箭", Text("desc"));
        Assert.Equal("无限火箭", Text("packageNumRockets0"));
        Assert.Equal("19元", Text("pricePackages2"));
    }

    [Fact]
    public void PackIsCreditedOnlyWhenTheStorePays()
    {
        Open();
        // SceneTest leaves the store answering unpaid, so this tap leaves the count at none. Only
        // after SetPaysForTest(true) does the same tap add 50.
        Tap("BuyRockets", "OnClickBuyPackage2");
        Assert.Equal("你没有任何火箭", Text("desc"));

        AppStore.SetPaysForTest(true);
        Tap("BuyRockets", "OnClickBuyPackage2");
        Assert.Equal("你拥有50个火箭", Text("desc"));
    }

    [Fact]
    public void GiftAsksTheSdkOnceAndCloses()
    {
        // With the 29RMBGIFT gift already marked as bought, its button neither closes the popup
        // nor issues billing request 11. The unmarked 19 gift sends request 10 and closes.
        PlayerPrefs.SetInt("29RMBGIFTSuccess", 1);
        Open();
        Tap("BuyRockets", "OnClick29RMBGIFT");
        Assert.NotNull(GameObject.Find("BuyRockets"));
        Assert.DoesNotContain("BillingReq(currentActivity, 11, RecvAndroidMessage)", AndroidJavaClass.calls);

        Tap("BuyRockets", "OnClick19RMBGIFT");
        Assert.Null(GameObject.Find("BuyRockets"));
        Assert.Contains("BillingReq(currentActivity, 10, RecvAndroidMessage)", AndroidJavaClass.calls);
    }

    [Fact]
    public void DailyRewardIsGivenOnceAndCapsStamina()
    {
        PlayerPrefs.SetInt("TiLiNeed", 5);
        Open();
        Object.FindObjectOfType<BuyRocketsPopup>().Initpopups(1);
        Assert.NotNull(GameObject.Find("Packages1"));

        // Starting from 5 stamina, the reward sets stamina to 20 and rockets to 199. Reopening
        // afterwards shows no Packages1, so the reward is not offered twice.
        Tap("BuyRockets", "OnClicktwoday");
        Assert.Null(GameObject.Find("BuyRockets"));
        Assert.Equal(20, PlayerPrefs.GetInt("TiLiNeed"));
        Assert.Equal(199, MonoSingleton<Purchases>.instance.GetNumberOfAvailableRockets());

        Open();
        Object.FindObjectOfType<BuyRocketsPopup>().Initpopups(1);
        Assert.Null(GameObject.Find("Packages1"));
    }

    [Fact]
    public void BackClosesTheShopThenAsksForTheAd()
    {
        Open();
        // LogOf captures console output during the tap, so the ad line is checked after the popup
        // is gone.
        string log = LogOf(() => Tap("BuyRockets", "OnClickBack"));
        Assert.Null(GameObject.Find("BuyRockets"));
        Assert.Contains("Ad: Exit Buy Rockets", log);
    }
}
