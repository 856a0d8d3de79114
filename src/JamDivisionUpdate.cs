/// <summary>
/// Unlocks the Red Bull helmet's achievement.
/// </summary>
public class JamDivisionUpdate
{
    public void addbullhelme()
    {
        MonoSingleton<AchievementSystem>.instance.GetAchievement("RedBullHelmet").Unlock(Achievements.DisplayMode.Notification);
    }
}
