/*
 * Counts PlayerData UnlockUnit events whose value equals level exactly, and completes after
 * requireActionCount matches.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "UnlockUnitAchievement", menuName = "Data/Achievements/UnlockUnitAchievement", order = 0)]
public class UnlockUnitAchievement : Achievement
{
    public int level;
    private void AddValue(int value)
    {
        if (info.Completed == false)
        {
            // This is an exact match, unlike the at-least checks in the other achievements: with
            // level 3, an unlock reporting 4 does not count.
            if (value == level)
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
        // Skipped entirely once the achievement is completed, and needs PlayerData to exist when
        // Listen is called.
        if (PlayerData.instance != null && info.Completed == false)
        {
            PlayerData.instance.UnlockUnit += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (PlayerData.instance != null)
        {
            PlayerData.instance.UnlockUnit -= AddValue;
        }
    }
}
