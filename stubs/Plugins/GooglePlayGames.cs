// Stand-in for the Google Play Games plug-in (GooglePlayGames): no network and no Google account. Sign-in
// is local (set DenySignIn to make it fail), achievement progress and the best score per board are kept in
// memory under their Google Play ids, and the Show*UI calls print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }
    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }
    public enum LeaderboardCollection { Public = 1, Social = 2 }

    public class LeaderboardScoreData
    {
        public string Id;
        public bool Valid;
        public ulong ApproximateCount;
        public IScore PlayerScore;
        public IScore[] Scores = new IScore[0];
    }

    public class PlayGamesClientConfiguration
    {
        /// <summary>
        /// Build takes no options here. The real builder's settings, such as saved games and
        /// scopes, are absent.
        /// </summary>
        public class Builder { public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration(); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        /// <summary>
        /// Stored but read by nothing here, while in the real plug-in it turns on the plug-in's
        /// debug logging.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }
        public static bool DenySignIn;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        /// <summary>
        /// The configuration is ignored and only the singleton is created. The real plug-in applies
        /// it to its client.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { var _ = Instance; }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        readonly LocalUser user = new LocalUser { id = "local_player", userName = "Player" };
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public int AchievementsUIShown, LeaderboardUIShown;

        public ILocalUser localUser => user;

        public void Authenticate(Action<bool> callback)
        {
            user.authenticated = !DenySignIn;
            Debug.Log("[Play Games stand-in] sign-in " + (user.authenticated ? "as " + user.userName : "failed"));
            callback?.Invoke(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated) Progress[achievementID] = Progress.TryGetValue(achievementID, out var p) ? Math.Max(p, progress) : progress;
            callback?.Invoke(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) Scores[board] = Scores.TryGetValue(board, out var s) ? Math.Max(s, score) : score;
            callback?.Invoke(user.authenticated);
        }

        public ILeaderboard CreateLeaderboard() => new PlayGamesLeaderboard(null);

        // The local player is the board's only player, so a board holds at most the player's best score.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            var d = new LeaderboardScoreData { Id = leaderboardId, Valid = user.authenticated };
            if (d.Valid && rowCount > 0 && Scores.TryGetValue(leaderboardId, out var s))
            {
                d.PlayerScore = new PlayGamesScore(leaderboardId, s, user.id, 1);
                d.Scores = new[] { d.PlayerScore };
                d.ApproximateCount = 1;
            }
            callback?.Invoke(d);
        }

        public void HandleLoadingScores(PlayGamesLeaderboard board, LeaderboardScoreData scoreData, Action<bool> callback)
        {
            board.id = scoreData.Id;
            board.data = scoreData;
            callback?.Invoke(scoreData.Valid);
        }

        public void ShowAchievementsUI()
        {
            AchievementsUIShown++;
            Debug.Log("[Play Games stand-in] achievements UI: " + string.Join(", ", Progress.Select(p => p.Key + " " + p.Value + "%")));
        }

        public void ShowLeaderboardUI()
        {
            LeaderboardUIShown++;
            Debug.Log("[Play Games stand-in] leaderboards UI: " + string.Join(", ", Scores.Select(p => p.Key + " " + user.userName + " " + p.Value)));
        }
    }

    public class PlayGamesLeaderboard : ILeaderboard
    {
        internal LeaderboardScoreData data = new LeaderboardScoreData();
        public PlayGamesLeaderboard(string id) { this.id = id; }

        public string id { get; set; }
        public UserScope userScope { get; set; }
        public Range range { get; set; }
        public TimeScope timeScope { get; set; }
        /// <summary>
        /// Always false here because scores load at once, while the real board reports true while a
        /// load is under way.
        /// </summary>
        public bool loading => false;
        public IScore localUserScore => data.PlayerScore;
        public uint maxRange => (uint)data.ApproximateCount;
        public IScore[] scores => data.Scores;
        public string title => id;
        public void SetUserFilter(string[] userIDs) { }

        public void LoadScores(Action<bool> callback)
        {
            var p = PlayGamesPlatform.Instance;
            p.LoadScores(id, LeaderboardStart.TopScores, range.count > 0 ? range.count : 25,
                userScope == UserScope.FriendsOnly ? LeaderboardCollection.Social : LeaderboardCollection.Public,
                LeaderboardTimeSpan.AllTime, d => p.HandleLoadingScores(this, d, callback));
        }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(string leaderboardId, long value, string playerId, int rank)
        {
            leaderboardID = leaderboardId; this.value = value; userID = playerId; this.rank = rank;
        }

        public string leaderboardID { get; set; }
        public long value { get; set; }
        /// <summary>
        /// The date is when this object was made, not the posting date the real plug-in gives a
        /// score.
        /// </summary>
        public DateTime date { get; } = DateTime.Now;
        public string formattedValue => value.ToString();
        public string userID { get; }
        public int rank { get; }
        public void ReportScore(Action<bool> callback) => Social.ReportScore(value, leaderboardID, callback);
    }
}
