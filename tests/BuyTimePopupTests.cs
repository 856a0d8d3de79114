/*
 * Opens the time-extender popup through PopupSystem, with and without the refill description. It
 * checks the title, the minutes line, the package prices and the saving badges, and that a paid
 * purchase refreshes the count in the open popup.
 */
using UnityEngine;
using Xunit;

public class BuyTimePopupTests : SceneTest
{
    private static void Open(bool showRefillDescription)
    {
        BuyTimePopup popup = MonoSingleton<PopupSystem>.instance.CreatePopup<BuyTimePopup>("BuyTime");
        popup.Init(showRefillDescription, "race");
        MonoSingleton<PopupSystem>.instance.Push(popup);
        Frame();
    }

    [Fact]
    public void TitleAndMinutesLineFollowTheCase()
    {
        Open(true);
        Assert.Equal("You're Out of Time", Text("title"));
        Assert.Equal("You don't have any more minutes. Buy more to keep racing!", Text("desc"));
        Assert.Equal("20 Minutes", Text("packageNumTimeExtenders1"));
        Assert.Equal("Buy now!", Text("pricePackages1"));
        Tap("BuyTime", "OnClickBack");

        PlayerPrefs.SetInt("numTimeExtenders", 1);
        // The A/B title is set only for the second opening and cleared right after it, so the
        // static field does not carry into later tests.
        GameABTests.pvp.timeExtenderPopupTitle = "Race on";
        Open(false);
        GameABTests.pvp.timeExtenderPopupTitle = string.Empty;
        Assert.Equal("Race on", Text("title"));
        Assert.Equal("You currently have 1 minute", Text("desc"));
    }

    [Fact]
    public void StorePricesShowTheSavingAgainstTheSmallPack()
    {
        // The expected 25% matches 1 - 6 / (4 × 2): the large-pack price set against four
        // small-pack prices.
        AppStore.prices["time.5"] = 2m;
        AppStore.prices["time.20"] = 6m;
        Open(false);
        Assert.Equal("¥6.00", Text("pricePackages1"));
        Assert.Equal("Save 25%", Text("discounts1"));
    }

    [Fact]
    public void NoSmallPackPriceHidesTheBadges()
    {
        // With no time.5 price there is nothing to compare against, so both discount badges are
        // absent.
        AppStore.prices["time.20"] = 6m;
        Open(false);
        Assert.Equal("¥6.00", Text("pricePackages1"));
        Assert.Null(GameObject.Find("discounts1"));
        Assert.Null(GameObject.Find("discounts2"));
    }

    [Fact]
    public void PaidPurchaseRefreshesTheMinutes()
    {
        AppStore.SetPaysForTest(true);
        Open(true);
        Tap("BuyTime", "OnClickBuyPackage2");
        // After paying for package 2 on the out-of-time popup, the line shows 20 minutes and the
        // title switches away from the out-of-time title.
        Assert.Equal("You currently have 20 minutes", Text("desc"));
        Assert.Equal("Get More Time", Text("title"));
    }
}
