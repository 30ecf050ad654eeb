/// <summary>
/// Message object holding a single AchievementInfo reference in achievement.
/// </summary>
public class MsgShowAchievement
{
    public AchievementInfo achievement;
}
