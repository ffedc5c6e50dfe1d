/*
 * Counts upgrade-menu OnMaxUpgradeLevel reports, but only for each level higher than any seen
 * since Listen, and completes after requireActionCount new highs.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "MaxLevelUpgradeAchievement", menuName = "Data/Achievements/Max Level Upgrade Achievement", order = 0)]
public class MaxLevelUpgradeAchievement : Achievement
{
    /// <summary>
    /// Highest level seen since the last Listen, which sets it to 0, so after a new Listen the
    /// levels seen earlier count again.
    /// </summary>
    private int currentMaxLevel;
    private void AddValue(int value)
    {
        if (info.Completed == false)
        {
            // Example: reports 2, 2, 1, 4 add one for 2 and one for 4; the repeat and the lower
            // level are skipped.
            if (currentMaxLevel < value)
            {
                currentMaxLevel = value;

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
        if (MenuController.instance != null && info.Completed == false)
        {
            currentMaxLevel = 0;
            MenuController.instance.upgradesMenu.OnMaxUpgradeLevel += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (MenuController.instance != null)
        {
            MenuController.instance.upgradesMenu.OnMaxUpgradeLevel -= AddValue;
        }
    }
}
