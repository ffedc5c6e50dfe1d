/*
 * On each PlayerData OnAddLevel event, compares GetPlayerLevel() with targetLevel and counts the
 * event if that level has been reached, completing after requireActionCount counts.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "PlayerLevelAchievement", menuName = "Data/Achievements/Player Level Achievement", order = 0)]
public class PlayerLevelAchievement : Achievement
{
    public int targetLevel;
    private void AddValue()
    {
        if (info.Completed == false)
        {
            // Example with targetLevel 10 and requireActionCount 1: a level-up to 9 does nothing,
            // and a level-up to 10 completes it.
            if(PlayerData.instance.GetPlayerLevel() >= targetLevel)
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
        // Achievements that are already completed are not subscribed.
        if (PlayerData.instance != null && info.Completed == false)
        {
            PlayerData.instance.OnAddLevel += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (PlayerData.instance != null)
        {
            PlayerData.instance.OnAddLevel -= AddValue;
        }
    }
}
