/*
 * Holds Inspector references to the image and texts of the reward-claim panel; it has no behavior
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardPanelGetReward : MonoBehaviour {

    public Image RewardImage;
    public Text CurrentDayText;

    public Text RewardNameText;
    public Text StatusRewardText;
    public Text ButtonGetText;
}
