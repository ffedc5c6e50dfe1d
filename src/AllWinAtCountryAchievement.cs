/*
 * Counts OnAllBattlesWin events from the game menu, but only while PlayerData's selected country
 * equals countryId, and completes once requireActionCount such wins are reached.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "AllWinAtCountryAchievement", menuName = "Data/Achievements/All Win At Country Achievement", order = 0)]
public class AllWinAtCountryAchievement : Achievement
{
    public int countryId;
    void AddValue()
    {
        if (info.Completed == false)
        {
            // Wins while another country is selected leave Value unchanged.
            if (countryId == PlayerData.instance.selectedCountry)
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
        // Subscribes only when a GameController exists and the achievement is unfinished, so a
        // completed achievement is never subscribed.
        if (GameController.instance != null && info.Completed == false)
        {
            GameController.instance.gameMenu.OnAllBattlesWin += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (GameController.instance != null)
        {
            GameController.instance.gameMenu.OnAllBattlesWin -= AddValue;
        }
    }
}
