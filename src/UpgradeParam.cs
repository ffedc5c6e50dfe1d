/*
 * Serializable settings for one upgrade: its name, increment per step, step count and starting
 * cost.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradeParam
{
	public string name;
	public float increment;
	public int stepsCount;
	public int startCost;
}
