/*
 * Looks up a platform leaderboard by its game-side name.
 */
namespace GameServices
{
    public interface ILeaderboardController
    {
        bool TryGetLeaderboard(string leaderboardGameId, out Leaderboard foundLeaderboard);
    }
}
