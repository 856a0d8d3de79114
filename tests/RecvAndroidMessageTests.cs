/*
 * Exercises the Android SDK bridge object that SceneTest creates. It covers the calls recorded by
 * the fake AndroidJavaClass and the OnCallback answers that grant bikes, gifts, rockets and
 * achievements. It also covers OnCallbacks settings codes that toggle sound, the SIM and help
 * flags and quitting, and stamina regeneration from a stored timestamp on each frame.
 */
using System;
using UnityEngine;
using Xunit;

public class RecvAndroidMessageTests : SceneTest
{
    [Fact]
    public void BuyBikeAsksTheSdkAndOnlyItsPaidAnswerGrantsTheBike()
    {
        // init is already recorded because SceneTest's constructor added the component and ran a
        // frame.
        Assert.Contains("init(currentActivity)", AndroidJavaClass.calls);
        Pits garage = new GameObject("Pits").AddComponent<Pits>();
        // Eight labels let granting bike 4 change its own label while the others keep the locked
        // text.
        garage.bikeItems = new UILabel[8];
        for (int i = 0; i < 8; i++)
        {
            garage.bikeItems[i] = new GameObject("bike" + i).AddComponent<UILabel>();
        }

        RecvAndroidMessage.BuyBike(4);
        Assert.Contains("LogEvent(currentActivity, 5#_OnClickPay)", AndroidJavaClass.calls);
        Assert.Contains("BillingReq(currentActivity, 1, RecvAndroidMessage)", AndroidJavaClass.calls);
        Frame();
        // The billing request alone grants nothing; ownership waits for the OnCallback answer with
        // code 1.
        Assert.Equal(0, PlayerPrefs.GetInt("bikeOwned4"));

        sdk.SendMessage("OnCallback", "1");
        Assert.Equal(1, PlayerPrefs.GetInt("bikeOwned4"));
        Assert.Equal(1, PlayerPrefs.GetInt("achievement_bike4"));
        Assert.Equal("已拥有", garage.bikeItems[4].text);
        Assert.Equal("未解锁", garage.bikeItems[2].text);
        // The last recorded SDK call is the pay-success event ending with arguments 8 and 0.
        Assert.EndsWith(", 5#_PaySuccess, 8, 0)", AndroidJavaClass.calls[AndroidJavaClass.calls.Count - 1]);
    }

    [Fact]
    public void PaidGiftGrantsEverythingItHolds()
    {
        // BuyBike(15) issues billing code 11, the code the rockets tests check for the 29RMBGIFT
        // button.
        RecvAndroidMessage.BuyBike(15);
        Assert.Contains("BillingReq(currentActivity, 11, RecvAndroidMessage)", AndroidJavaClass.calls);

        sdk.SendMessage("OnCallback", "11");
        Assert.Equal(1, PlayerPrefs.GetInt("29RMBGIFTSuccess"));
        Assert.Equal(1, PlayerPrefs.GetInt("achievement_RedBullHelmet"));
        Assert.Equal(999, MonoSingleton<Purchases>.instance.GetNumberOfAvailableRockets());
        Assert.Equal(1, PlayerPrefs.GetInt("bikeOwned7"));
    }

    [Fact]
    public void SettingsMessagesSwitchSoundSimHelpAndQuit()
    {
        // 101 turns both sound and music off and 100 turns both back on, judged by the sum of the
        // two prefs.
        sdk.SendMessage("OnCallbacks", "101");
        Assert.Equal(0, PlayerPrefs.GetInt("enableSound") + PlayerPrefs.GetInt("enableMusic"));
        sdk.SendMessage("OnCallbacks", "100");
        Assert.Equal(2, PlayerPrefs.GetInt("enableSound") + PlayerPrefs.GetInt("enableMusic"));

        // 104 and 106 clear the two flags, and 103 and 105 set them.
        sdk.SendMessage("OnCallbacks", "104");
        sdk.SendMessage("OnCallbacks", "106");
        Assert.False(RecvAndroidMessage.cmsim || RecvAndroidMessage.helpphone);
        sdk.SendMessage("OnCallbacks", "103");
        sdk.SendMessage("OnCallbacks", "105");
        Assert.True(RecvAndroidMessage.cmsim && RecvAndroidMessage.helpphone);

        sdk.SendMessage("OnCallbacks", "102");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void StaminaRegeneratesWithTimeUpToTwenty()
    {
        // From 5 stamina after 13 minutes the value becomes 7 and the timestamp key is removed.
        // From 18 after 60 minutes it caps at 20. After 4 minutes nothing is added and fullminutes
        // holds 4.
        Regenerate(5, 1, 13);
        Assert.Equal(7, PlayerPrefs.GetInt("TiLiNeed"));
        Assert.Equal(0, PlayerPrefs.GetInt("addvalue"));
        Assert.False(PlayerPrefs.HasKey("time_tili"));

        Regenerate(18, 3, 60);
        Assert.Equal(20, PlayerPrefs.GetInt("TiLiNeed"));
        Assert.Equal(0, PlayerPrefs.GetInt("addvalue"));

        Regenerate(5, 1, 4);
        Assert.Equal(5, PlayerPrefs.GetInt("TiLiNeed"));
        Assert.Equal(4, RecvAndroidMessage.fullminutes);
    }

    private static void Regenerate(int stamina, int addvalue, int minutesPast)
    {
        PlayerPrefs.SetInt("TiLiNeed", stamina);
        PlayerPrefs.SetInt("addvalue", addvalue);
        // The timestamp is written in this exact format, backdated by minutesPast, and one frame
        // lets the component read it.
        PlayerPrefs.SetString("time_tili", DateTime.Now.AddMinutes(-minutesPast).ToString("yyyy-MM-dd HH:mm:ss"));
        Frame();
    }
}
