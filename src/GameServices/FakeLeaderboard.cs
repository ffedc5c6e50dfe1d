/*
 * Offline ILeaderboard whose data FakeService sets directly through public fields. Scores, the
 * local user's score and maxRange come from those fields, while id, scope, range and time scope
 * are only stored. Loading is always reported as finished, LoadScores answers true at once and
 * SetUserFilter has no effect, so nothing is ever fetched.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GameServices
{
    public class FakeLeaderboard : ILeaderboard
    {
        private string boardId;
        private UserScope currentUserScope;
        private Range currentRange;
        private TimeScope currentTimeScope;

        public uint currentMaxRange;

        /// <summary>
        /// Returned as-is by scores, so changes to this array show through the interface.
        /// </summary>
        public FakeScore[] currentScores;
        public FakeScore userScore = new FakeScore();
        

        public bool loading
        {
            get
            {
                return false;
            }
        }

        public string id
        {
            get
            {
                return boardId;
            }

            set
            {
                boardId = value;
            }
        }

        public UserScope userScope
        {
            get
            {
                return currentUserScope;
            }

            set
            {
                currentUserScope = value;
            }
        }

        public Range range
        {
            get
            {
                return currentRange;
            }

            set
            {
                currentRange = value;
            }
        }

        public TimeScope timeScope
        {
            get
            {
                return currentTimeScope;
            }

            set
            {
                currentTimeScope = value;
            }
        }

        public IScore localUserScore
        {
            get
            {
                return userScore;
            }
        }

        public uint maxRange
        {
            get
            {
                return currentMaxRange;
            }
        }

        public IScore[] scores
        {
            get
            {
                return currentScores;
            }
        }

        public string title
        {
            get
            {
                // The same title for every id.
                return "title";
            }
        }


        public void LoadScores(System.Action<bool> callback)
        {
            // Calls back synchronously before returning, so callers see completion inside the
            // LoadScores call itself.
            callback(true);
        }

        public void SetUserFilter(string[] userIDs)
        {
            
        }
    }
}
