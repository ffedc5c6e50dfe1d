/*
 * Process-wide flag, false at start, that CrossPromoBanner sets once a once-only banner has
 * claimed its start-up show.
 */
using UnityEngine;

public static class CrossPromoData
{
    public static bool isCrossShowed = false;
}
