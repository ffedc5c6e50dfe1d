/*
 * Fills the profile panel from PlayerData every time it is enabled: rank title and sprite, the
 * side name from the first country's localization key, win and loss counts, gold earned and spent,
 * and progress toward the next rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileMenu : MonoBehaviour
{
	public Text rankSever;
	public Text sideSever;
	public Text winCountText;
	public Text loseCountText;
	public Text earnMoneyText;
	public Text spendMoneyText;
	public Image favoriteCountryImage;
	public Text toNextRankText;
	public Text expText;
	public Slider expSlider;

	public Sprite[] ranksSprite;
	public Image rankImage;

	private void OnEnable()
	{
        // GetPlayerLevel is one-based while the title lookup and ranksSprite are zero-based, so
        // level 1 uses index 0; ranksSprite needs an entry for every level.
        rankSever.text = PlayerData.instance.GetRunkTitleForSever(PlayerData.instance.GetPlayerLevel() - 1).ToUpper();

        sideSever.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(PlayerData.instance.countrys[0].name);
		rankImage.sprite = ranksSprite[PlayerData.instance.GetPlayerLevel() - 1];

		winCountText.text = PlayerData.instance.countWins.ToString();
		loseCountText.text = PlayerData.instance.countLose.ToString();

		earnMoneyText.text = PlayerData.instance.earnedGoldForAchievement.ToString();
		spendMoneyText.text = PlayerData.instance.spendedGoldForAchievement.ToString();

		SetToNextRankData();
	}

	private void SetFavoriteCountryImage()
	{
		int maxFight = 0;
		int favoriteID = -1;
		for (int i = 0; i < PlayerData.instance.countrys.Length; i++)
		{
			if (PlayerData.instance.countrys[i].battlesCount >= maxFight)
			{
				maxFight = PlayerData.instance.countrys[i].battlesCount;
				favoriteID = i;
			}
		}
	}

	private void SetToNextRankData()
	{
		// At or above playerMaxLevel the progress widgets are hidden. Otherwise the slider shows
		// exp over the next requirement, so 250 of 1000 gives 0.25 and the text 250/1000 EXP.
		if (PlayerData.instance.GetPlayerLevel() >= PlayerData.instance.playerMaxLevel)
		{
			toNextRankText.gameObject.SetActive(false);
			expText.gameObject.SetActive(false);
			expSlider.gameObject.SetActive(false);
		}
		else
		{
			toNextRankText.gameObject.SetActive(true);
			expText.gameObject.SetActive(true);
			expSlider.gameObject.SetActive(true);

			float exp = PlayerData.instance.GetExp();
			float expForNext = PlayerData.instance.GetExpToNextLevel();

			expText.text = (exp.ToString() + "/" + expForNext.ToString() + " exp").ToUpper();
			expSlider.value = exp / expForNext;
		}
	}
}
