/*
 * Counts every PlayerData AirStrikeAction event with no extra condition, and completes once the
 * count reaches requireActionCount.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "UseAirStrikeAchievement", menuName = "Data/Achievements/UseAirStrikeAchievement", order = 0)]
public class UseAirStrikeAchievement : Achievement
{
    private void AddValue()
    {
        if (info.Completed == false)
        {
            info.Value += 1;

            // Example: with requireActionCount 5, the fifth air strike completes it.
            if (info.Value >= requireActionCount)
            {
                info.Completed = true;
                info.GiveRewardToPlayer = true;
                AchievementCompleted(this);
            }
        }
    }
    public override void Listen()
    {
        // The guard checks GameController, but the subscription is on PlayerData, so
        // PlayerData.instance must already exist when Listen runs.
        if (GameController.instance != null && info.Completed == false)
        {
            PlayerData.instance.AirStrikeAction += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (PlayerData.instance != null)
        {
            PlayerData.instance.AirStrikeAction -= AddValue;
        }
    }
}
