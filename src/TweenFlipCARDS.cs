using UnityEngine;

/// <summary>
/// The flip-cards gift.
/// </summary>
public class TweenFlipCARDS
{
    /// <summary>
    /// Records the gift as won, as the other gifts record theirs.
    /// </summary>
    public void addwingift()
    {
        PlayerPrefs.SetInt("FPGIFTSuccess", 1);
    }
}
