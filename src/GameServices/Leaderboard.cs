/*
 * Holds one leaderboard's Google Play and Game Center ids and a native ILeaderboard field.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GameServices
{
    public class Leaderboard
    {
        public string GooglePlayServiceId;

        public string GameCenterId;

        public ILeaderboard NativeLeaderboard;
    }
}
