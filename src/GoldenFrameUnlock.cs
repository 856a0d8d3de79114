/// <summary>
/// Unlocks the golden bike frame's achievement.
/// </summary>
public class GoldenFrameUnlock
{
    public void addAchievement()
    {
        MonoSingleton<AchievementSystem>.instance.GetAchievement("GoldenBikeFrame").Unlock(Achievements.DisplayMode.Notification);
    }
}
