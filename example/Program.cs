// The start: plays the engine's part for the game's scripts. It builds the scene they live in, runs
// frames, opens the popups the way the rest of the game opens them, taps their buttons and prints
// what the screen shows after each step.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Runs every scene in a fixed order against one shared scene and PlayerPrefs, so each step
    /// sees what the earlier steps left behind. The platform and TiLiNeed are set before the first
    /// Step, so they are in place when its frame runs the Start methods.
    /// </summary>
    public static void Main(string[] args)
    {
        Application.platform = RuntimePlatform.Android;
        GameObject sdk = new GameObject("RecvAndroidMessage");
        sdk.AddComponent<RecvAndroidMessage>();
        Tili tili = new GameObject("Tili").AddComponent<Tili>();
        tili.lable_tili = new GameObject("lable_tili").AddComponent<UILabel>();
        PlayerPrefs.SetInt("TiLiNeed", 12);
        Step("start");

        // Hands the answer straight to the delegate, with no question popup in the scene; the next
        // Step's frame runs Start on whatever it opened.
        BuyRocketsPopup.DoYouWannaBuyRocketsPopupDelegate(null, "是");
        Step("rocket shop, the yes answer of the question popup");
        // Tap finds only an active object with that name; if none is open, Find gives null and the
        // call throws.
        Tap("BuyRockets", "OnClickBuyPackage1");
        Step("pack 1 tapped: the store answers unpaid");
        FindPopup<BuyRocketsPopup>().Initpopups(0);
        Step("day 1's reward offered");
        Tap("BuyRockets", "OnClickoneday");
        Step("day 1's reward taken");

        BuyRocketsPopup.DoYouWannaBuyRocketsPopupDelegate(null, "是");
        FindPopup<BuyRocketsPopup>().Initpopup("超值礼包", "3个火箭", "33个火箭", "388个火箭", "0.1元", "1元", "19元");
        FindPopup<BuyRocketsPopup>().close_login();
        Step("rocket shop with its gift products");
        Tap("BuyRockets", "OnClickTel");
        Tap("BuyRockets", "OnClick19RMBGIFT");
        Step("19 yuan gift tapped: the SDK is asked, and it pays nothing here");
        RecvAndroidMessage.NeedRocket();
        Step("no rockets left");
        Tap("Alert", "OnClickOk");

        // The prices are set before the time popup exists, so an item list built from
        // AppStore.prices then holds these three ids, which are the ids of the pvp time packs in
        // GameABTests.
        AppStore.prices["time.5"] = 2m;
        AppStore.prices["time.20"] = 6m;
        AppStore.prices["time.60"] = 12m;
        // CreatePopup returns the popup inactive, so Init runs before Push activates it and before
        // any frame runs its Start.
        BuyTimePopup buyTime = MonoSingleton<PopupSystem>.instance.CreatePopup<BuyTimePopup>("BuyTime");
        buyTime.Init(true, "race");
        MonoSingleton<PopupSystem>.instance.Push(buyTime);
        Step("race time ran out: time shop with the store's prices");
        Tap("BuyTime", "OnClickBuyPackage2");
        Step("pack 2 tapped: the store answers unpaid");
        Tap("BuyTime", "OnClickBack");

        if (args.Length > 0)
        {
            TrackDescriptor[] tracks = new TrackDescriptor[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                string url = args[i].Contains("://") ? args[i] : new Uri(Path.GetFullPath(args[i])).AbsoluteUri;
                tracks[i] = new TrackDescriptor { name = Path.GetFileName(new Uri(url).LocalPath), url = url };
            }
            bool done = false;
            DownloadTrackPopup popup = DownloadTrackPopup.Show(tracks, () =>
            {
                done = true;
                Console.WriteLine("tracks downloaded to " + Path.Combine(Application.persistentDataPath, "tracks"));
            });
            // Each pass sleeps 50 ms and runs a 0.05 s frame until popup compares equal to null;
            // done is set only by the success callback.
            while (popup != null)
            {
                Thread.Sleep(50);
                Engine.Frame(0.05f);
            }
            Step(done ? "tracks downloaded" : "download failed");
        }
        RecvAndroidMessage.ExitReq();
    }

    private static void Frame()
    {
        Engine.Frame(0.02f);
    }

    private static T FindPopup<T>() where T : Popup
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    private static void Tap(string popupName, string button)
    {
        GameObject.Find(popupName).SendMessage(button);
    }

    /// <summary>
    /// Prints only labels on active objects whose text is not empty, in the order their objects
    /// were made.
    /// </summary>
    private static void Step(string what)
    {
        Frame();
        Console.WriteLine("== " + what);
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (!string.IsNullOrEmpty(label.text))
            {
                Console.WriteLine("   [" + label.name + "] " + label.text);
            }
        }
    }
}
