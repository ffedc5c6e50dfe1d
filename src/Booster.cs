/*
 * A battle booster that a BoosterBtn launches with Embark.
 */
using UnityEngine;

public abstract class Booster : MonoBehaviour
{
    public abstract void Embark();
}
