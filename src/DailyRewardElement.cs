/*
 * Holds a main and an extra reward value, each tagged with a type. GetValueByType checks the main
 * value first, so it wins when both share a type, and returns null when neither matches.
 */
using UnityEngine;

[System.Serializable]
public class DailyRewardElement
{
    [SerializeField]
    private DailyRewardValueInternal value;
    [SerializeField]
    private DailyRewardValueInternal extraValue;

    public DailyRewardValueInternal GetValueByType(DailyRewardValueType type)
    {
        if (value.type == type)
        {
            return value;
        }
        if (extraValue.type == type)
        {
            return extraValue;
        }
        return null;
    }
}

[System.Serializable]
public class DailyRewardValueInternal
{
    public DailyRewardValueType type;
    public int value;
}
