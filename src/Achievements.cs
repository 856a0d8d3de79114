/*
 * Unlocking writes 1 under "achievement_" plus the id in PlayerPrefs, and only Notification also
 * logs the id. Unlocking again rewrites the same value.
 */
using UnityEngine;

/// <summary>
/// The player's achievements, unlocked once and kept in PlayerPrefs.
/// </summary>
public class Achievements
{
    public enum DisplayMode
    {
        None,
        Notification
    }

    public class Achievement
    {
        public string id;

        public Achievement(string id)
        {
            this.id = id;
        }

        public void Unlock(DisplayMode displayMode)
        {
            PlayerPrefs.SetInt("achievement_" + id, 1);
            if (displayMode == DisplayMode.Notification)
            {
                Debug.Log("Achievement unlocked: " + id);
            }
        }
    }
}
