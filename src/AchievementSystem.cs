/// <summary>
/// Hands out the achievements by id.
/// </summary>
public class AchievementSystem : MonoSingleton<AchievementSystem>
{
    public Achievements.Achievement GetAchievement(string id)
    {
        return new Achievements.Achievement(id);
    }
}
