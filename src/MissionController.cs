/*
 * Holds one LevelInfo per mission. Init picks the mission the player chose (PlayerData.selectedLevel)
 * as currentlevel and restarts the OnTheWay waves. A sandbox battle gets a plain StandardFight
 * LevelInfo, so currentlevel is never null and no mission rule leaks into the sandbox.
 */
using UnityEngine;

public class MissionController : MonoBehaviour
{
    public LevelInfo[] levelInfo;
    public LevelInfo currentlevel;
    public int indexSpawnZone;

    public void Init()
    {
        if (PlayerData.instance.gameType == GameType.Sandbox || levelInfo.Length == 0)
        {
            currentlevel = new LevelInfo();
        }
        else
        {
            currentlevel = levelInfo[Mathf.Clamp(PlayerData.instance.selectedLevel, 0, levelInfo.Length - 1)];
        }
        indexSpawnZone = 0;
    }
}
