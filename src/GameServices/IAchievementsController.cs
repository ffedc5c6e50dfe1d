/*
 * Looks up a platform achievement by its game-side name.
 */
namespace GameServices
{
    public interface IAchievementsController
    {
        bool TryGetAchievement(string achievementId, out Achievement foundAchievement);
    }
}
