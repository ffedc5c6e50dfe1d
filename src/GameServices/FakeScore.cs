/*
 * Offline IScore holding a board id, value, user id and rank set through its fields. date is a
 * default DateTime, formattedValue is empty, and ReportScore reports success at once without
 * sending anything.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GameServices
{
    public class FakeScore : IScore
    {
        private string boardId;
        private long curValue;

        public string currentUserId;
        public int currentRank;


        public string leaderboardID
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

        public long value
        {
            get
            {
                return curValue;
            }

            set
            {
                curValue = value;
            }
        }

        public DateTime date
        {
            get
            {
                // Builds a new default DateTime on each read; no time is stored.
                return new DateTime();
            }
        }

        public string formattedValue
        {
            get
            {
                return string.Empty;
            }
        }

        public string userID
        {
            get
            {
                return currentUserId;
            }
        }

        public int rank
        {
            get
            {
                return currentRank;
            }
        }


        /// <summary>
        /// Calls the callback synchronously with true; the value is kept only in this object.
        /// </summary>
        public void ReportScore(Action<bool> callback)
        {
            callback(true);
        }
    }
}
