/*
 * Shows one achievement row and handles its reward claim. The menu fills the text, avatar and
 * progress through the properties. SetAchievementState then picks one of three looks: reward ready
 * to claim, already claimed, or in progress. It also wires the claim button. Claiming clears the
 * reward flag, adds the coins and plays a sound. It then asks the menu to rebuild all rows, saves
 * the player data and refreshes the money display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIAchievementEntry : MonoBehaviour
{
	[SerializeField]
	private Text achievementText;

	[SerializeField]
	private Text achievementNameText;

	[SerializeField]
	private Text achievementCountText;

	[SerializeField]
	private Text goldText;

	[SerializeField]
	private Image goldImage;

	[SerializeField]
	private Image goldPanel;

	[SerializeField]
	private Image backImage;

	[SerializeField]
	private Button achievementButton;

	[SerializeField]
	private Color colorTextCompletedAchievement;

	[SerializeField]
	private Color colorOpenedAchievement;

	[SerializeField]
	private Color colorCompletedAchievement;

	[SerializeField]
	private Color colorClosedAchievement;

	[SerializeField]
	private Slider progressSlider;

	public Image Avatar;

	[SerializeField]
	private GameObject complite;

	private List<GameObject> instanceatedObjects = new List<GameObject>();

	public string GoldText
	{
		get
		{
			return goldText.text;
		}
		set
		{
			goldText.text = value;
		}
	}

	public string AchievementText
	{
		get
		{
			return achievementText.text;
		}
		set
		{
			achievementText.text = value;
		}
	}

	public string AchievementNameText
	{
		get
		{
			return achievementNameText.text;
		}
		set
		{
			achievementNameText.text = value;
		}
	}

	public string AchievementCountText
	{
		get
		{
			return achievementCountText.text;
		}
		set
		{
			achievementCountText.text = value;
		}
	}

	public Slider ProgressSlider
	{
		get
		{
			return progressSlider;
		}
	}

	/// <summary>
	/// The colors are swapped between the claimable and claimed states, so each reads as the
	/// inverse of the other.
	/// </summary>
	public void SetAchievementState(Achievement achievement, GUIAchievementsMenu menu)
	{
		// The reward is earned but not yet claimed, so the claim button shows and the completed
		// marker stays hidden.
		if (achievement.info.Completed && achievement.info.GiveRewardToPlayer)
		{
			backImage.color = colorOpenedAchievement;
			achievementText.color = colorCompletedAchievement;
			achievementButton.gameObject.SetActive(value: true);
			complite.SetActive(value: false);
		}
		else if (achievement.info.Completed)
		{
			backImage.color = colorCompletedAchievement;
			achievementText.color = colorOpenedAchievement;
			achievementButton.gameObject.SetActive(value: false);
			complite.SetActive(value: true);
		}
		else
		{
			backImage.color = colorClosedAchievement;
			achievementText.color = colorClosedAchievement;
			achievementButton.gameObject.SetActive(value: false);
			complite.SetActive(value: false);
		}
		goldImage.enabled = true;
		goldText.enabled = true;
		goldPanel.enabled = true;
		// Only a pending reward makes the button clickable.
		achievementButton.interactable = achievement.info.GiveRewardToPlayer;
		// Clearing listeners first keeps one claim handler per button, even if this method runs
		// again for the same row.
		achievementButton.onClick.RemoveAllListeners();
		achievementButton.onClick.AddListener(delegate
		{
			// The flag is cleared before the rebuild, so the refreshed list shows this achievement
			// as claimed and sorts it after pending rewards.
			achievement.info.GiveRewardToPlayer = false;
			PlayerData.instance.AddMoney(achievement.rewardMoney);
			AudioManager.instance.PlayBuyUpgradeSound();
			menu.SetupAchievementsContainer();
			PlayerData.instance.SaveData();
			if (MenuController.instance)
			{
				MenuController.instance.UpdateMoneyTexts();
			}
		});
	}
}
