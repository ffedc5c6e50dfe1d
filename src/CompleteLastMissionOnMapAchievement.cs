/*
 * Counts PlayerData's CompleteLastMissionAction reports whose value is at least level, and
 * completes after requireActionCount of them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CompleteLastMissionOnMapAchievement", menuName = "Data/Achievements/CompleteLastMissionOnMapAchievement", order = 0)]
public class CompleteLastMissionOnMapAchievement : Achievement
{
    public int level;
    private void AddValue(int value)
    {
        if (info.Completed == false)
        {
            // Example with level 5: a report of 5 or 7 counts, a report of 4 does not.
            if (value >= level)
            {
                info.Value += 1;

                if (info.Value >= requireActionCount)
                {
                    info.Completed = true;
                    info.GiveRewardToPlayer = true;
                    AchievementCompleted(this);
                }
            }
        }
    }
    public override void Listen()
    {
        // The guard checks GameController but the subscription goes to PlayerData, so both
        // instances must exist when this runs.
        if (GameController.instance != null && info.Completed == false)
        {
            PlayerData.instance.CompleteLastMissionAction += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (PlayerData.instance != null)
        {
            PlayerData.instance.CompleteLastMissionAction -= AddValue;
        }
    }
}
