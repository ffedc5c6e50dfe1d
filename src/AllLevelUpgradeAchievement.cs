/*
 * Upgrade-menu achievement that counts OnUpgradeCheckMinLevel reports: by default a report counts
 * only when its level beats the highest seen since Listen, while isAllUpgradesMode counts every
 * report; reaching requireActionCount completes it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AllLevelUpgradeAchievement", menuName = "Data/Achievements/All Level Upgrade Achievement", order = 0)]
public class AllLevelUpgradeAchievement : Achievement
{
    /// <summary>
    /// Если false, то всееть аплокнуть до требуемого лвла
    /// </summary>
    public bool isAllUpgradesMode;

    /// <summary>
    /// Highest level reported since the last Listen, which resets it to 0; it matters only when
    /// isAllUpgradesMode is false.
    /// </summary>
    private int currentMaxLevel;

    private void AddValue(int value)
    {
        if (info.Completed == false)
        {
            if (isAllUpgradesMode == false)
            {
                // Example with requireActionCount 3: reports 1, 1, 2, 3 take Value to 1, 1, 2, 3
                // and complete on the report of 3; the repeated 1 is ignored.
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
            else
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
        if (MenuController.instance != null && info.Completed == false)
        {
            currentMaxLevel = 0;
            MenuController.instance.upgradesMenu.OnUpgradeCheckMinLevel += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (MenuController.instance != null)
        {
            MenuController.instance.upgradesMenu.OnUpgradeCheckMinLevel -= AddValue;
        }
    }
}
