/*
 * One unit a country can field (an element of Country.possibleVehicles). startParams holds armor,
 * defence, damage, shots per minute and range (see Bot.SetStartParams); upgrades holds the bought
 * steps of the same five params.
 */
using System;
using UnityEngine;

[Serializable]
public class Vehicle
{
    public GameObject prefab;
    public string name;
    public Sprite avatarSprite;
    public int pointsCost;
    public int levelToAvailable;
    public float[] startParams = new float[5];
    public int[] upgrades = new int[5];
}
