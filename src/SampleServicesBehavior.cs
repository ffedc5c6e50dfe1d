/*
 * Button handlers that open the platform achievement and leaderboard screens and send test
 * reports. Each report raises its counter before sending, so the first progress report sends 2 and
 * the first score sends 102. The score callback logs whether the report succeeded.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleServicesBehavior : MonoBehaviour
{
    float currentAchievementProgress = 1f;
    int currentScores = 100;

    public void ShowAchievements()
    {
      GameServices.GameServiceManager.ShowAchievements();
    }

    public void ShowLeaderboards()
    {
      GameServices.GameServiceManager.ShowLeaderboard();
    }

    public void ReportProgressAchievements()
    {
        Singleton<GameServices.GameServiceManager>.Instance.ReportProgress(AchievementsName.Ach1, currentAchievementProgress += 1f);
    }

    public void ReportScore()
    {
        Singleton<GameServices.GameServiceManager>.Instance.ReportScore(LeaderboardNames.Main, currentScores += 2, (result) =>
        {
            Debug.Log("Report progress is " + (result  ? "success" : "failed!"));
        });
    }
}
