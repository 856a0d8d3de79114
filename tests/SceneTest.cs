using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a new scene: RecvAndroidMessage on its object, on Android's code path,
/// with empty PlayerPrefs and a store that lists nothing and answers unpaid.
/// </summary>
public abstract class SceneTest
{
    protected GameObject sdk;

    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        AppStore.prices.Clear();
        AppStore.SetPaysForTest(false);
        AndroidJavaClass.calls.Clear();
        RecvAndroidMessage.hashtable.Clear();
        RecvAndroidMessage.hashtable1.Clear();
        Application.platform = RuntimePlatform.Android;
        sdk = new GameObject("RecvAndroidMessage");
        sdk.AddComponent<RecvAndroidMessage>();
        Frame();
    }

    protected static void Frame()
    {
        Engine.Frame(0.02f);
    }

    protected static void Tap(string objectName, string button)
    {
        GameObject.Find(objectName).SendMessage(button);
        Frame();
    }

    protected static string Text(string labelName)
    {
        return GameObject.Find(labelName).GetComponent<UILabel>().text;
    }

    protected static string LogOf(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
