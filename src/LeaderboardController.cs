/*
 * Maps the game-side leaderboard name "main" to its Google Play and Game Center ids;
 * TryGetLeaderboard returns false for any other name.
 */
using GameServices;
using System.Collections.Generic;

public static class LeaderboardNames
{
    public static string Main = "main";
}

public class LeaderboardController : ILeaderboardController
{
    readonly Dictionary<string, Leaderboard> leaderboards;

    public LeaderboardController()
    {
        leaderboards = new Dictionary<string, Leaderboard>()
        {
            { LeaderboardNames.Main, new Leaderboard {GooglePlayServiceId = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID",GameCenterId = "lb1" } }
            
        };
    }

    public bool TryGetLeaderboard(string leaderboardGameId, out Leaderboard foundLeaderboard)
    {
        return leaderboards.TryGetValue(leaderboardGameId, out foundLeaderboard);
    }
}
