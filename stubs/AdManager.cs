// Stand-in for the ad network, which can't be had here: it shows no ad, logs the placement and
// reports the ad done.
using UnityEngine;
using System;

public class AdManager : MonoSingleton<AdManager>
{
    public void ShowAd(string placement, Action onDone)
    {
        Debug.Log("Ad: " + placement);
        if (onDone != null)
        {
            onDone();
        }
    }
}
