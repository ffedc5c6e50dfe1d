/*
 * Signs in to the platform game services at start. Only when sign-in succeeds does it register the
 * achievement and leaderboard lookups used by later reports.
 */
using UnityEngine;

public class PlayServicesActivator : MonoBehaviour
{
    void Start()
    {
        Singleton<GameServices.GameServiceManager>.Instance.Auth((result) =>
        {
            if (result)
            {
                Singleton<GameServices.GameServiceManager>.Instance.SetAchievementsController(new AchievementController());
                Singleton<GameServices.GameServiceManager>.Instance.SetLeaderboardController(new LeaderboardController());
            }
        });
    }
}
