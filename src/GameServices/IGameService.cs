/*
 * A game services backend (FakeService or GooglePlayService) that GameServiceManager drives.
 */
using System;
using System.Collections;
using UnityEngine.SocialPlatforms;

namespace GameServices
{
    /// <summary>
    /// Signs in through a callback and hands back achievement and leaderboard work as IEnumerator
    /// steps, which a caller has to run, for example with StartCoroutine.
    /// </summary>
    public interface IGameService
    {
        bool IsAuthenticated { get; }

        void Auth(Action<bool> onComplete);

        IEnumerator ReportAchievementProgress(string achievementId, float percent);

        IEnumerator ActivateAchievement(string achievementId);

        /// <summary>
        /// The loaded board and score come back through onComplete, not through the enumerator.
        /// </summary>
        IEnumerator LoadLeaderboard(string leaderboardGameId, int maxRange, bool onlyFriends, TimeScope timeScope, Action<ILeaderboard, IScore> onComplete);

        IEnumerator ReportScore(string leaderboardGameId, int scores, Action<bool> onComplete);
    }
}
