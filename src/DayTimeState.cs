/*
 * A serializable set of lighting values: light rotation and colour, intensity, ambient colour,
 * skybox and fog chance.
 */
using UnityEngine;

[System.Serializable]
public class DayTimeState
{
    public float lightRotation;
    public float fogChance;
    public Material skybox;
    public Color ambientColor = Color.white;
    public Color lightColor = Color.white;
    public float intensity = 1.0f;
}
