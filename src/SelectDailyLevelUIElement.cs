/*
 * One daily mission button whose done state is stored in PlayerPrefs under a key built from id.
 * Start loads that state, then locks and disables the button if it is done. It also wires a click
 * that stores the mission's reward, enemy and indices in PlayerData and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectDailyLevelUIElement : MonoBehaviour
{
	public int id;
    public int reward;
    public bool done;


	public Button selectButton;

	public Text idText;
	public GameObject idTextGO;

	public Text nameText;
	public GameObject nameTextGO;

    [Space]
    public Text rewardForMission;

    public Image locationImage;

    [SerializeField]
	private GameObject lockGO;
    public int initializedIndex;

	// Use this for initialization
	void Start ()
	{
        Load();
        lockGO.SetActive(done);
        selectButton.interactable = !done;
        rewardForMission.text = reward.ToString();
        idText.text = string.Format(MonoSingleton<LocalizationService>.Instance.GetTextByKey("Text.DailyMissionText"), id + 1);
        selectButton.onClick.AddListener(() =>
		{
            PlayerData.instance.dailyReward = reward;
            PlayerData.instance.enemyCountry = (int)PlayerData.instance.dailyLevels[id].typeOfEnemy;
			PlayerData.instance.indexOfSelectedDailyMission = id;
            // Unlike SelectLevelUIElement, which stores its zero-based id, this stores
            // initializedIndex plus one.
            PlayerData.instance.selectedLevel = initializedIndex + 1;

            MenuController.instance.LoadGameScene();


            AudioManager.instance.PlayTapSound();
		});
	}

    public void Save()
    {
        PlayerPrefs.SetInt($"button {id} = ", done? 1 : 0);
    }

    public void Load()
    {
        // A missing key reads as 0, so a mission that was never saved counts as not done.
        done = PlayerPrefs.GetInt($"button {id} = ") == 1;

    }
}
