/*
 * Lays out the campaign mission list and refreshes it each time it is enabled. Start widens the
 * grid content to fit every element. UpdateInfo numbers each element, sets its sprite and its lock
 * from PlayerData.currentMaxLevel, and then shows only the range chosen by SelectPartOfMissions.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelMenu : MonoBehaviour
{
	public Image BattleMapImage;
    public Text BattleMapText;
    public Sprite[] LocationSprite;

	public SelectLevelUIElement[] elements;

	[SerializeField]
	private GridLayoutGroup content;
	public GameObject lvlClosedPopup;

	// Use this for initialization
	void Start ()
	{
		(content.transform as RectTransform).sizeDelta = 
			new Vector2(
				content.padding.left + content.padding.right + CalculateContentSize(content), 
				(content.transform as RectTransform).sizeDelta.y
			);

		SetStartInfo();
	}

	private float CalculateContentSize(GridLayoutGroup grid)
	{
		// Width of n cells plus n−1 gaps: 10 cells of 200 with spacing 20 give 2000 + 180 = 2180,
		// before padding is added.
		return grid.cellSize.x * elements.Length + grid.spacing.x * (elements.Length - 1);
	}

	void SetStartInfo()
	{
	}

	void OnEnable()
	{
        UpdateInfo();
	}

	public void ShowPopup()
	{
		lvlClosedPopup.SetActive(true);
	}

	void UpdateInfo()
	{
		PlayerData p = PlayerData.instance;
		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].id = i;
            elements[i].locImage.sprite = LocationSprite[i];
			elements[i].idText.text = string.Format(MonoSingleton<LocalizationService>.Instance.GetTextByKey("Text.Mission"), i + 1).ToUpper();
            elements[i].nameText.text = "  ";

			// currentMaxLevel is compared as an index, so a value of 3 unlocks elements 0 to 3.
			bool unlocked = i <= p.currentMaxLevel;
			elements[i].lockGO.SetActive(!unlocked);
			elements[i].unlock = unlocked;
		}

        int missionMinIndex = PlayerData.instance.minMissions;
        int missionMaxIndex = PlayerData.instance.maxMissions;

        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].gameObject.SetActive(false);
        }

        // The range is half-open and clipped to the array: min 5 and max 10 show elements 5 to 9.
        for (int i = missionMinIndex; i < missionMaxIndex; i++)
        {
            if (elements.Length > i) {
                elements[i].gameObject.SetActive(true);
            }
        }
	}
}
