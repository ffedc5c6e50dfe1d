/*
 * One side's data in PlayerData.countrys: its localized name key, its units and its counters.
 * Setting winCount raises OnAddWinCount with the new value, which the win achievements count.
 */
using System;
using UnityEngine;

[Serializable]
public class Country
{
    public string name;
    public Vehicle[] possibleVehicles;
    /// <summary>
    /// Sandbox battles fought against each other country, indexed by that country's id.
    /// </summary>
    public int[] SandBoxBattleCount;
    public int spendedMoneyForUpgrades;
    public int battlesCount;

    [SerializeField]
    private int wins;

    [NonSerialized]
    public Action<int> OnAddWinCount;

    public int winCount
    {
        get { return wins; }
        set
        {
            wins = value;
            if (OnAddWinCount != null)
                OnAddWinCount(wins);
        }
    }
}
