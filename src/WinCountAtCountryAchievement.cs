/*
 * Counts wins in one country toward an achievement. Each win event that reports a total of at
 * least winsCount adds one to progress, and reaching requireActionCount completes the achievement
 * and flags its reward. Listen attaches to the event only while the achievement is incomplete.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WinCountAtCountryAchievement", menuName = "Data/Achievements/Win Count At Country Achievement", order = 0)]
public class WinCountAtCountryAchievement : Achievement
{
	public int countryId;
	public int winsCount;

	private void AddValue(int curWinsCount)
	{
		// With winsCount 10 and requireActionCount 3, the achievement completes on the third event
		// that reports 10 or more wins.
		if (!info.Completed && curWinsCount >= winsCount)
		{
			info.Value++;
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
		if (PlayerData.instance && !info.Completed)
		{
			PlayerData.instance.countrys[countryId].OnAddWinCount += AddValue;
		}
	}

	public override void Unlisten()
	{
		if (PlayerData.instance)
		{
			PlayerData.instance.countrys[countryId].OnAddWinCount -= AddValue;
		}
	}
}
