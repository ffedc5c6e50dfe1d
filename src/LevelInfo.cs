/*
 * Inspector-editable level settings: location and battlefield ids, mission type, bot spawn zones,
 * allowed units, points, and a reward that defaults to 30.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
    public int name;

    public int selectedLocationId;

    public int selectedBattleFieldId;

    public MissionType MissionType;

    public Transform[] botSpawnZoneForOnTheWay;

    public BotName[] availableUnits;

    public int pointToBot;
    public int pointToPlayer;

    public int rewardForLevel = 30;
}
