using UnityEngine;

/// <summary>
/// The end of a race.
/// </summary>
public class RaceResults
{
    public static void RestartTrack()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
