/*
 * Builds the achievements list from PlayerData's achievementsData. Init must run first to create
 * the entry list and size the container. Each enable, and each reward claim, destroys the old
 * entries and creates one entry per achievement. Entries with an unclaimed reward come first, then
 * completed ones, then those in progress. Each entry gets its localized text, progress and reward,
 * and a reference back to this menu so it can trigger the rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GUIAchievementsMenu : MonoBehaviour
{
	public Transform achievementsContainer;

	public GameObject achievementEntryPrefab;

	private List<GameObject> instanceatedObjects;

	private AchievementsData achievementsData;

	public Sprite[] possibleSprites;

	/// <summary>
	/// Must run before the object is enabled, because SetupAchievementsContainer uses the list and
	/// data set here.
	/// </summary>
	public void Init()
	{
		instanceatedObjects = new List<GameObject>();
		achievementsData = PlayerData.instance.achievementsData;
		RectTransform containerRect = achievementsContainer.GetComponent<RectTransform>();
		// Moves the container's bottom edge down 250 units per achievement, so 8 achievements give
		// an offset of -2000.
		containerRect.offsetMin = new Vector2(containerRect.offsetMin.x, achievementsData.achievements.Length * -250f);
	}

	public void OnEnable()
	{
		SetupAchievementsContainer();
	}

	public void OnDisable()
	{
	}

	public void SetupAchievementsContainer()
	{
		ClearAchievementsContainers();
		FillAchievementsContainer();
	}

	private void FillAchievementsContainer()
	{
		for (int i = 0; i < instanceatedObjects.Count; i++)
		{
			Object.Destroy(instanceatedObjects[i]);
		}
		instanceatedObjects.Clear();
		Achievement[] achievements = achievementsData.achievements;
		// Descending order on bools puts true first. OrderBy is stable, so achievements keep their
		// asset order within each group.
		foreach (Achievement item in from s in achievements
			orderby s.info.GiveRewardToPlayer descending, s.info.Completed descending
			select s)
		{
			GameObject entryObject = Object.Instantiate(achievementEntryPrefab, achievementsContainer, false);
			GUIAchievementEntry entry = entryObject.GetComponent<GUIAchievementEntry>();
			entry.AchievementText = MonoSingleton<LocalizationService>.Instance.GetTextByKey(item.localizationKeyDescription);
			entry.AchievementNameText = MonoSingleton<LocalizationService>.Instance.GetTextByKey(item.localizationKeyName);
			entry.Avatar.sprite = item.sprite;
			// Shows progress as a fraction, for example "3/5", which also sets the slider to 0.6.
			entry.AchievementCountText = item.info.Value + "/" + item.RequireActionCount;
			entry.ProgressSlider.value = (float)item.info.Value / item.RequireActionCount;
			entry.SetAchievementState(item, this);
			entry.GoldText = item.rewardMoney.ToString();
			instanceatedObjects.Add(entryObject);
		}
	}

	private void ClearAchievementsContainers()
	{
		for (int i = 0; i < instanceatedObjects.Count; i++)
		{
			Object.Destroy(instanceatedObjects[i]);
		}
		instanceatedObjects.Clear();
	}
}
