/*
 * One row of a daily reward table. Init fills the day label, amount text and icon, and toggles the
 * current-day highlight and the claimed marker, which stays hidden unless bonusGet is passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewadCell : MonoBehaviour {

    [SerializeField]
    private Text NumberDayText;
    [SerializeField]
    private Text CoundRewardText;
    [SerializeField, Space]
    private Image RewardImage;
    [SerializeField]
    private Image CurrentRewardImage;
    [SerializeField]
    private Image GetRewardImage;



    public void Init(string textDay, string coundReward, Sprite spriteReward, bool isCurrentBonus, bool bonusGet = false)
    {
        NumberDayText.text = textDay;
        CoundRewardText.text = coundReward;
        RewardImage.sprite = spriteReward;
        CurrentRewardImage.gameObject.SetActive(isCurrentBonus);
        GetRewardImage.gameObject.SetActive(bonusGet);
    }
}
