/*
 * Offline IGameService. Auth fills one FakeLeaderboard with twenty generated rivals and an
 * unranked local user. ReportScore rebuilds the score array with the local user added at the end
 * and ranked. LoadLeaderboard returns that same board after two seconds, whatever the arguments.
 * Achievement calls only log, IsAuthenticated is always true, and Auth must run before ReportScore
 * because Auth creates the rival scores that ReportScore copies.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using System.Collections;

namespace GameServices
{
    public class FakeService : IGameService
    {
        private const int UserCount = 20;

        private FakeLeaderboard fakeLeaderboard = new FakeLeaderboard();
        private FakeScore[] otherScores = new FakeScore[UserCount]; 

        public void Auth(System.Action<bool> onComplete)
        {
            Debug.Log("Fake auth service!");

            // Rival values count down from 20: i=0 gets value 20 and rank 1, and i=19 gets value 1
            // and rank 20.
            int maxScore = UserCount;

            fakeLeaderboard.currentMaxRange = 999;

            string bla = " bla bla bla bla bla";

            for (int i = 0; i < UserCount; i++)
            {
                otherScores[i] = new FakeScore();
                otherScores[i].value = maxScore - i;
                otherScores[i].currentRank = i + 1;
                // Ids read like "3st user. ", with the filler suffix added at random about half
                // the time.
                otherScores[i].currentUserId = i + "st user. " + ((UnityEngine.Random.value > 0.5f) ? bla : string.Empty);
            }

            fakeLeaderboard.currentScores = otherScores;

            fakeLeaderboard.userScore.currentUserId = "ME";
            fakeLeaderboard.userScore.value = 0;
            // Rank -1 marks the local user as unranked until ReportScore runs.
            fakeLeaderboard.userScore.currentRank = -1;

            
            onComplete(true);
        }

        public IEnumerator ReportAchievementProgress(string achievementId, float percent)
        {
            Achievement foundAchievement = null;

            if (GameServiceManager.Instance.AchievementsController.TryGetAchievement(achievementId, out foundAchievement))
            {
                Debug.Log("Report achievement progress to fake google service with id=" + foundAchievement.GooglePlayServiceId + "; progress=" + percent);
            }

            yield return null;
        }

        public IEnumerator ActivateAchievement(string achievementId)
        {
            Debug.Log("Fake activate achievement with id=" + achievementId);
            yield return null;
        }

        public IEnumerator LoadLeaderboard(string leaderboardGameId, int maxRange, bool onlyFriends, TimeScope timeScope, Action<ILeaderboard, IScore> onComplete)
        {
            // Waits two seconds, then returns the board and local score; leaderboardGameId,
            // maxRange, onlyFriends and timeScope are never read.
            yield return new WaitForSeconds(2.0f);
            onComplete(fakeLeaderboard, fakeLeaderboard.localUserScore);
        }

        public IEnumerator ReportScore(string leaderboardGameId, int scores, Action<bool> onComplete)
        {
            fakeLeaderboard.currentScores = new FakeScore[UserCount + 1];
            int myRank = -1;
            for (int i = 0; i < otherScores.Length; i++)
            {
                fakeLeaderboard.currentScores[i] = otherScores[i];
                // Takes the best rank among the rivals this score beats; because values fall as
                // rank rises, this is the first beaten rival. Example: a score of 15 beats values
                // 14 down to 1, which are ranks 7 to 20, so myRank is 7. A score of 1 or less
                // beats nobody and stays -1.
                if (otherScores[i].value < scores && (myRank < 0 || otherScores[i].rank < myRank))
                {
                    myRank = otherScores[i].rank;
                }
            }

            fakeLeaderboard.userScore.currentUserId = "ME";
            fakeLeaderboard.userScore.value = scores;
            fakeLeaderboard.userScore.currentRank = myRank;
            // The local user goes in the extra last slot; rival entries are not reordered or
            // re-ranked.
            fakeLeaderboard.currentScores[UserCount] = fakeLeaderboard.userScore;

            yield return new WaitForSeconds(2.0f);
            onComplete(true);
        }

        public bool IsAuthenticated
        {
            get
            {
                return true;
            }
        }
    }
}
