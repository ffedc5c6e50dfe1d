// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): only the members the
// scripts and the Google Play Games stand-in use. Until a platform plug-in sets Social.Active (setting it
// to null restores this), the Local platform answers: nobody is signed in, reports fail, UI calls print.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get => active ?? (active = new Local()); set => active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static ILeaderboard CreateLeaderboard() => Active.CreateLeaderboard();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }

    public struct Range
    {
        public int from, count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }

    public interface IUserProfile { string userName { get; } string id { get; } }
    /// <summary>
    /// Unity's ILocalUser also has Authenticate, friends and underage; here there is only
    /// authenticated, so nobody can sign in through this interface.
    /// </summary>
    public interface ILocalUser : IUserProfile { bool authenticated { get; } }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
        void ReportScore(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        bool loading { get; }
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        string title { get; }
        void LoadScores(Action<bool> callback);
        void SetUserFilter(string[] userIDs);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // No social platform here: no leaderboards (CreateLeaderboard gives null) and every report fails.
    public class Local : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new LocalUser();
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public ILeaderboard CreateLeaderboard() => null;
        public void ShowAchievementsUI() => Debug.Log("[Social stand-in] no platform: achievements UI not shown");
        public void ShowLeaderboardUI() => Debug.Log("[Social stand-in] no platform: leaderboard UI not shown");
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public string userName { get; set; } = "";
        public string id { get; set; } = "";
        public bool authenticated { get; set; }
    }
}
