/*
 * Serializable pair of a reward count and its chance value.
 */
using UnityEngine;

namespace VALRABEX.Plugins.RewardSpin
{
    [System.Serializable]
    public class RewardItem
    {
        public int count;
        public int chance;
    }
}
