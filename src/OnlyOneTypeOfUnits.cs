/*
 * Two-step listener: GameController's OnlyOneTypeOfUnits event arms AddValue on the OnAddWinCount
 * event of the countryId country, and the next win count reported there is checked against
 * winsCount; requireActionCount qualifying checks complete the achievement.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "OnlyOneTypeOfUnits", menuName = "Data/Achievements/OnlyOneTypeOfUnits", order = 0)]
public class OnlyOneTypeOfUnits : Achievement
{
    public int countryId;
    public int winsCount;

    private void AddValue(int curWinsCount)
    {
        // Unsubscribing first means each arming evaluates exactly one win-count report, whether or
        // not it qualifies.
        PlayerData.instance.countrys[countryId].OnAddWinCount -= AddValue;
        if (info.Completed == false)
        {
            if (curWinsCount >= winsCount)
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
        if (GameController.instance != null && info.Completed == false)
        {
            GameController.instance.OnlyOneTypeOfUnits += AddWinCount;
        }
    }

    public void AddWinCount()
    {
        if (PlayerData.instance != null)
        {

            // Removing before adding keeps at most one subscription if the GameController event
            // fires again before a win is reported.
            PlayerData.instance.countrys[countryId].OnAddWinCount -= AddValue;
            PlayerData.instance.countrys[countryId].OnAddWinCount += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (PlayerData.instance != null)
        {

            PlayerData.instance.countrys[countryId].OnAddWinCount -= AddValue;
        }

        if (GameController.instance != null)
        {
            GameController.instance.OnlyOneTypeOfUnits -= AddWinCount;
        }
    }
}
