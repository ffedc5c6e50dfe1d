/*
 * The daily missions screen. On a new day Init picks one random mission per element into
 * PlayerData.randomDailyMissions, clears the elements' saved done marks and saves the day; then it
 * gives each element its mission index. An element plays mission initializedIndex + 1, so the
 * picks run from 0 to the mission count minus 2.
 */
using System;
using UnityEngine;

public class ScreenDailyMissions : MonoBehaviour
{
    public SelectDailyLevelUIElement[] selectDailyLevelUIElements;

    public void Init()
    {
        PlayerData data = PlayerData.instance;
        if (data.timeDailyJob.Date < DateTime.Today || data.randomDailyMissions.Count < selectDailyLevelUIElements.Length)
        {
            int count = Mathf.Max(1, data.levels.Count - 1);
            data.randomDailyMissions.Clear();
            for (int i = 0; i < selectDailyLevelUIElements.Length; i++)
            {
                int mission;
                do
                {
                    mission = UnityEngine.Random.Range(0, count);
                }
                while (data.randomDailyMissions.Contains(mission) && data.randomDailyMissions.Count < count);
                data.randomDailyMissions.Add(mission);

                selectDailyLevelUIElements[i].done = false;
                selectDailyLevelUIElements[i].Save();
            }
            data.timeDailyJob = DateTime.Today;
            data.SaveData();
        }

        for (int i = 0; i < selectDailyLevelUIElements.Length; i++)
        {
            selectDailyLevelUIElements[i].initializedIndex = data.randomDailyMissions[i];
        }
    }

    public bool CheckOnAllComplete()
    {
        for (int i = 0; i < selectDailyLevelUIElements.Length; i++)
        {
            selectDailyLevelUIElements[i].Load();
            if (!selectDailyLevelUIElements[i].done)
            {
                return false;
            }
        }
        return true;
    }
}
