/*
 * Counter achievement whose private AddValue adds one per call and completes at
 * requireActionCount; Listen and Unlisten here subscribe to no event.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "WinCountAchievement", menuName = "Data/Achievements/Win Count Achievement", order = 0)]
public class WinCountAchievement : Achievement
{
    private void AddValue()
    {
        if (info.Completed == false)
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
    public override void Listen()
    {

    }

    public override void Unlisten()
    {

    }
}
