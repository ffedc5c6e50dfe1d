/*
 * Counts GameController OnSanboxBattleStart events whose reported battle count is at least
 * battleCount, and completes after requireActionCount such events.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "SandboxBattleCountCbyCAchievement", menuName = "Data/Achievements/Sandbox Battle Count CbyC Achievement", order = 0)]
public class SandboxBattleCountCbyCAchievement : Achievement
{
    public int battleCount;
    private void AddValue(int curBattleCount)
    {
        if (info.Completed == false)
        {
            // Example: battleCount 10 with requireActionCount 1 completes on the first start that
            // reports 10 or more; with requireActionCount 2, a second such start is also needed.
            if (curBattleCount >= battleCount)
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
            GameController.instance.OnSanboxBattleStart += AddValue;
        }
    }

    public override void Unlisten()
    {
        if (GameController.instance != null)
        {
            GameController.instance.OnSanboxBattleStart -= AddValue;
        }
    }
}
