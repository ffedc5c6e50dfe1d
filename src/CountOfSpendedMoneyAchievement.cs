/*
 * Counts OnAddMoney events from PlayerData in which spendedGoldForAchievement is at least
 * moneyCount, and completes after requireActionCount of them.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "CountOfSpendedMoneyAchievement", menuName = "Data/Achievements/Count Of Spended Money Achievement", order = 0)]
public class CountOfSpendedMoneyAchievement : Achievement
{
    public int moneyCount;
    private void AddValue()
    {
        if (info.Completed == false)
        {
            // Example: with moneyCount 500 and requireActionCount 1, the first event seen at a
            // spent total of 500 or more completes it.
            if (PlayerData.instance.spendedGoldForAchievement >= moneyCount)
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
        if (PlayerData.instance != null && info.Completed == false)
        {
            PlayerData.instance.OnAddMoney += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (PlayerData.instance != null)
        {
            PlayerData.instance.OnAddMoney -= AddValue;
        }
    }
}
