/*
 * Tracks wins in one country, but counting waits for a signal. GameController's WinWithSaved100PTS
 * event must fire first. That event runs AddWinCount, which attaches AddValue once to the country's win
 * event. The next win event detaches it again and, reporting at least winsCount, adds one to progress
 * until requireActionCount completes the achievement. Unlisten detaches both handlers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WinWithMoreThan100PTS", menuName = "Data/Achievements/WinWithMoreThan100PTS", order = 0)]
public class WinWithMoreThan100PTS : Achievement
{
	public int countryId;
	public int winsCount;

	private void AddValue(int curWinsCount)
	{
		PlayerData.instance.countrys[countryId].OnAddWinCount -= AddValue;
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
		if (GameController.instance && !info.Completed)
		{
			GameController.instance.WinWithSaved100PTS += AddWinCount;
		}
	}

	/// <summary>
	/// Runs each time WinWithSaved100PTS fires. It links that signal to the country's next win count.
	/// </summary>
	public void AddWinCount()
	{
		if (PlayerData.instance)
		{
			PlayerData.instance.countrys[countryId].OnAddWinCount -= AddValue;
			PlayerData.instance.countrys[countryId].OnAddWinCount += AddValue;
		}
	}

	public override void Unlisten()
	{
		if (PlayerData.instance)
		{
			PlayerData.instance.countrys[countryId].OnAddWinCount -= AddValue;
		}
		if (GameController.instance)
		{
			GameController.instance.WinWithSaved100PTS -= AddWinCount;
		}
	}
}
