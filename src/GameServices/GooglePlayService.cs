/*
 * IGameService built on the Google Play Games plugin. Auth configures and activates
 * PlayGamesPlatform as the Social platform. The other methods turn the game's own achievement or
 * leaderboard id into a Google Play id through GameServiceManager's controllers, then call Social
 * or the platform. Each method is a coroutine, but results arrive through plugin callbacks, not
 * when the coroutine ends. An id the controller does not know makes a method do nothing, which
 * includes not calling onComplete.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace GameServices
{
    public class GooglePlayService : IGameService
    {
        /// <summary>
        /// Game achievement ids that have a report in progress. This list acts as a per-id lock, so
        /// progress and activation reports for one achievement run one at a time; each report's
        /// callback releases its id.
        /// </summary>
        private List<string> achievementsProcessing = new List<string>();

        public void Auth(Action<bool> onComplete)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate makes PlayGamesPlatform the Social.Active platform, which the Social calls
            // and the cast in LoadLeaderboard rely on.
            PlayGamesPlatform.Activate();

            Debug.Log("Try to auth google play services!");

            // The plugin's result is passed on to onComplete, and on success the Social user name
            // is logged.
            PlayGamesPlatform.Instance.Authenticate((bool result) =>{

                if (result)
                {
                    Debug.Log("Google play services is actvated! Username: " + Social.localUser.userName);
                    onComplete(true);
                }
                else
                {
                    Debug.Log("Google play services didn't actvate!");
                    onComplete(false);
                }
            });
        }


        /// <summary>
        /// Send in game id achievment to google service
        /// </summary>
        /// <param name="achievementId">Game id achievement</param>
        /// <param name="percent">Progress of achievement in percentage</param>
        /// <returns></returns>
        public IEnumerator ReportAchievementProgress(string achievementId, float percent)
        {
            Achievement foundAchievement = null;

            if (GameServiceManager.Instance.AchievementsController.TryGetAchievement(achievementId, out foundAchievement))
            {
                // Waits each frame until no earlier report for this id is pending, then claims the
                // id. The Social callback releases it whether the report succeeded or failed.
                yield return new WaitUntil(() => { return !achievementsProcessing.Contains(achievementId); });
                achievementsProcessing.Add(achievementId);
                Social.ReportProgress(foundAchievement.GooglePlayServiceId, percent, (bool b)=> { Debug.Log("Report achievement progress to google service with id=" + foundAchievement.GooglePlayServiceId + " to progress=" + percent +
                    " is " + (b ? "success" : "failed")); achievementsProcessing.Remove(achievementId); });
            }
        }
        /// <summary>
        /// Activate inactive achievment in google service
        /// </summary>
        /// <param name="achievementId">Game id achievment</param>
        /// <returns></returns>
        public IEnumerator ActivateAchievement(string achievementId)
        {
            Achievement foundAchievement = null;

            if (GameServiceManager.Instance.AchievementsController.TryGetAchievement(achievementId, out foundAchievement))
            {
                yield return new WaitUntil(() => { return !achievementsProcessing.Contains(achievementId); });
                achievementsProcessing.Add(achievementId);
                // Uses the same per-id locking as progress reports, but sends progress 0.0 for the
                // achievement's Google Play id.
                Social.ReportProgress(foundAchievement.GooglePlayServiceId, 0.0f, (bool b) => {
                    Debug.Log("Activate achievement in google service with id=" + foundAchievement.GooglePlayServiceId + " is " + (b ? "success" : "failed"));
                    achievementsProcessing.Remove(achievementId); });
            }
        }

        /// <summary>
        /// Load leaderboard scores info in google service
        /// </summary>
        /// <param name="leaderboardGameId">Leaderboard game id</param>
        /// <param name="maxRange">Max current scores in return callback method</param>
        /// <param name="onlyFriends">Only friends iinfo</param>
        /// <param name="timeScope">Time scope of lederbord</param>
        /// <param name="onComplete">Loading complete callback</param>
        /// <returns></returns>
        public IEnumerator LoadLeaderboard(string leaderboardGameId, int maxRange, bool onlyFriends, TimeScope timeScope, Action<ILeaderboard, IScore> onComplete)
        {
            Leaderboard foundLeaderboard = null;

            if (GameServiceManager.Instance.LeaderboardController.TryGetLeaderboard(leaderboardGameId, out foundLeaderboard))
            {
                Debug.Log("Try to get leaderboard scores in google service with id=" + foundLeaderboard.GooglePlayServiceId);

                LeaderboardTimeSpan googleTimeScope;

                // Converts Unity's TimeScope to the plugin's time span; any other value falls back
                // to AllTime.
                switch (timeScope)
                {
                    case TimeScope.AllTime:
                        {
                            googleTimeScope = LeaderboardTimeSpan.AllTime;
                            break;
                        }
                    case TimeScope.Week:
                        {
                            googleTimeScope = LeaderboardTimeSpan.Weekly;
                            break;
                        }
                    case TimeScope.Today:
                        {
                            googleTimeScope = LeaderboardTimeSpan.Daily;
                            break;
                        }
                    default:
                        {
                            googleTimeScope = LeaderboardTimeSpan.AllTime;
                            break;
                        }
                }

                ILeaderboard curBoard = Social.CreateLeaderboard();
                // The board's range is capped at 100 (maxRange 250 gives a range of 1 to 100),
                // while LoadScores below receives maxRange unchanged.
                curBoard.range = new Range(1, Mathf.Min(maxRange, 100));
                curBoard.id = foundLeaderboard.GooglePlayServiceId;
                curBoard.userScope = onlyFriends ? UserScope.FriendsOnly : UserScope.Global;
                curBoard.timeScope = timeScope;

                // This cast holds only after Auth has activated PlayGamesPlatform as
                // Social.Active.
                PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;

                platform.LoadScores(foundLeaderboard.GooglePlayServiceId,
                    LeaderboardStart.TopScores,
                    maxRange,
                    onlyFriends ? LeaderboardCollection.Social : LeaderboardCollection.Public,
                    googleTimeScope,
                 (LeaderboardScoreData result) =>
                 {
                     // HandleLoadingScores fills curBoard from the plugin result; the cast relies
                     // on Social.CreateLeaderboard having produced a PlayGamesLeaderboard under
                     // the active platform. On failure, onComplete receives two nulls.
                     platform.HandleLoadingScores((PlayGamesLeaderboard)curBoard, result, (bool isSuccess) =>
                        {
                            onComplete(isSuccess ? curBoard : null,
                            isSuccess ? curBoard.localUserScore : null);
                        });
                 });
            }

            // Yields once and ends; the load finishes later, through the callbacks.
            yield return null;
        }

        /// <summary>
        /// Send in game leaderboard id scores in google service
        /// </summary>
        /// <param name="leaderboardGameId">Game id leaderboard</param>
        /// <param name="scores">Scores info</param>
        /// <returns></returns>
        public IEnumerator ReportScore(string leaderboardGameId, int scores, System.Action<bool> onComplete)
        {
            Leaderboard foundLeaderboard = null;

            if (GameServiceManager.Instance.LeaderboardController.TryGetLeaderboard(leaderboardGameId, out foundLeaderboard))
            {
                Debug.Log("Try to report scores (" + scores + ") in google service with id=" + foundLeaderboard.GooglePlayServiceId);
                // onComplete is passed straight to Social, so it fires with the report's result.
                // It is never called when the id is unknown.
                Social.ReportScore(scores, foundLeaderboard.GooglePlayServiceId, onComplete);
            }

            yield return null;
        }

        public bool IsAuthenticated
        {
            get
            {
                // Reads the Social local user, so it reflects the platform activated in Auth.
                return Social.localUser.authenticated;
            }
        }
    }
}
