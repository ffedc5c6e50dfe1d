/*
 * Maps game-side achievement names to their Google Play and Game Center ids so the game services
 * manager can look up an entry by name. An unknown name makes TryGetAchievement return false.
 */
using GameServices;
using System.Collections.Generic;

public class AchievementController : IAchievementsController
{
    readonly Dictionary<string, GameServices.Achievement> achievements;

    public AchievementController()
    {
        achievements = new Dictionary<string, GameServices.Achievement>()
        {
            { AchievementsName.Ach1, new GameServices.Achievement {GooglePlayServiceId = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_1",GameCenterId = "ach1" } },
            { AchievementsName.Ach2, new GameServices.Achievement {GooglePlayServiceId = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_2",GameCenterId = "ach2" } }
            
        };
    }

    public bool TryGetAchievement(string achievementId, out GameServices.Achievement foundAchievement)
    {
        return achievements.TryGetValue(achievementId, out foundAchievement);
    }
}
