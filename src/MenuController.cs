/*
 * Drives the main menu scene. It shows one panel at a time from the menus array by index, keeps
 * the gold readouts in step with PlayerData, and grants 50 gold when the static MIBEVO_Show
 * completion events fire. Start runs one-time setup in a fixed order: it marks a daily mission
 * finished in the game as done and saves it, then opens the achievements or daily-missions panel
 * if PlayerData flags ask for one. After that it initialises the daily screen and dims or
 * brightens the daily reward button. Scene loads go through a shared loading scene, with the
 * target name and game type kept in PlayerData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and overwritten by each new controller; list elements and upgrade panels reach
    /// the controller through it.
    /// </summary>
    public static MenuController instance;

    /// <summary>
    /// Panels are addressed by the fixed indices passed to ShowMenu, so the array must reach every
    /// index used, up to 13.
    /// </summary>
    public GameObject[] menus;
    public UpgradesMenu upgradesMenu;
    public GUIAchievementsMenu achievementMenu;
    public SelectLevelMenu selectLevelMenu;
    public ScreenDailyMissions screenDailyMissions;

    public VALRABEX.Plugins.DailyReward.DailyRewardScript dailyReward;
    public Button dailyRewardButton;



    public GameObject[] earnButtonGOs;
    public Text[] moneyTexts;
    public GameObject rewardSpinGO;

    private Coroutine checkCoroutine;
    private WaitForSeconds checkDelay = new WaitForSeconds(0.5f);

    void Awake()
    {
        // Awake runs before any Start, so components that read MenuController.instance in their
        // own Start find it set.
        instance = this;
    }

    private void Start()
    {
        AudioManager.instance.PlayMenuBackgroundSound();
        UpdateMoneyTexts();

        // The events are reached through the type name, so they are static; both a rewarded and an
        // interstitial completion call GetEarnedMoney.
        MIBEVO_Show.IncentivizedComplited += GetEarnedMoney;
        MIBEVO_Show.InterstitialCompleted += GetEarnedMoney;
        checkCoroutine = StartCoroutine(CheckIncentivized());

        achievementMenu.Init();

        // The mission is marked done and saved before screenDailyMissions.Init runs below, and the
        // flag is cleared so the next menu load does not repeat it.
        if (PlayerData.instance.accoplishedDailyMission)
        {
            screenDailyMissions.selectDailyLevelUIElements[PlayerData.instance.indexOfSelectedDailyMission].done = true;
            screenDailyMissions.selectDailyLevelUIElements[PlayerData.instance.indexOfSelectedDailyMission].Save();
            PlayerData.instance.accoplishedDailyMission = false;
        }
        bool isCheckFormCompeteDaily = false;
        // Achievements take priority: when both flags are set, only the achievements panel opens
        // and isShowingDailyScreen stays set.
        if (PlayerData.instance && PlayerData.instance.isNeedOpenAchievementScreen)
        {
            PlayerData.instance.isNeedOpenAchievementScreen = false;
            ShowAchievementsMenu();
        }
        else if (PlayerData.instance && PlayerData.instance.isShowingDailyScreen)
        {
            isCheckFormCompeteDaily = true;
            PlayerData.instance.isShowingDailyScreen = false;
            screenDailyMissions.selectDailyLevelUIElements[PlayerData.instance.indexOfSelectedDailyMission].done = true;
            screenDailyMissions.selectDailyLevelUIElements[PlayerData.instance.indexOfSelectedDailyMission].Save();
            OpenSelectJobMissions();
        }
        screenDailyMissions.Init();
        // CheckAllDaily runs only after Init, and only when returning to the daily screen.
        if (isCheckFormCompeteDaily)
        {
            CheckAllDaily();
            isCheckFormCompeteDaily = false;
        }
        UpdateDailyRewardButton();
    }


    public void UpdateDailyRewardButton()
    {
        // Color is a struct, so the alpha is changed on a copy and written back: full alpha when
        // CheckDailyReward returns true, 0.6 otherwise.
        Color col = dailyRewardButton.GetComponent<Image>().color;
        if (dailyReward.CheckDailyReward())
        {
            col.a = 1.0f;
        } else
        {
            col.a = 0.6f;
        }
        dailyRewardButton.GetComponent<Image>().color = col;
    }

    void CheckAllDaily()
    {
        if (screenDailyMissions.CheckOnAllComplete())
        {
            PoppupController.instance.poppup.ShowDailyDone();
        }
    }

    private void GetEarnedMoney()
    {
        // No gold is added while rewardSpinGO is active in the hierarchy, but the money texts
        // refresh either way.
        if (!rewardSpinGO.activeInHierarchy)
        {
            PlayerData.instance.AddMoney(50);
            print("Get reward 50");

        }
        UpdateMoneyTexts();
    }

    private void OnDestroy()
    {
        // Removing the handlers from the static events stops them from calling this controller
        // after it is destroyed.
        MIBEVO_Show.IncentivizedComplited -= GetEarnedMoney;    
        MIBEVO_Show.InterstitialCompleted -= GetEarnedMoney;
    }



    private IEnumerator CheckIncentivized()
    {
        while (enabled)
        {
            yield return checkDelay;
        }

    }

    private void SetActiveEarnButtonGO(bool value)
    {
        for (int i = 0; i < earnButtonGOs.Length; i++)
        {
            earnButtonGOs[i].SetActive(value);
        }
    }

    private void ShowMenu(int id)
    {
        // Every panel is deactivated before the chosen one is activated, so reopening the current
        // panel disables and re-enables it and re-runs its OnEnable.
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].SetActive(false);
        }
        menus[id].SetActive(true);
    }

    public void ShowChooseEnemyORUpgradeMenu()
    {
        PlayerData.instance.isDailyMissions = false;
        ShowMenu(1);
        // Country 2 is also the index UpgradesParamUIElement reads directly when checking upgrade
        // limits, while UpgradesMenu reads selectedCountry.
        PlayerData.instance.selectedCountry = 2;
        AudioManager.instance.PlayTapSound();
    }

    public void ShowBattleMapMenu()
    {
        ShowMenu(2);
    }

    public void ShowUpgradesMenu()
    {
        ShowMenu(3);
    }

    public void ShowSelectLevelMenu()
    {
        ShowMenu(4);
    }

    public void ShowSelectPartOfCompaign()
    {
        ShowMenu(9);
    }

    public void ShowMainMenu() //5
    {
        ShowMenu(5);
    }

    public void ShowAchievementsMenu()
    {
        ShowMenu(6);
    }



    public void ShowProfileMenu()
    {
        ShowMenu(7);
    }

    public void ShowAllRunksMenu()
    {
        ShowMenu(8);
    }

    public void OpenScreenDailyReward()
    {
        ShowMenu(11);
    }

    public void OpenSelectJobMissions()
    {
        // LoadGameScene does not touch this flag, so it is still set when a daily element starts a
        // game; LoadSandBox and ShowChooseEnemyORUpgradeMenu clear it.
        PlayerData.instance.isDailyMissions = true;
        ShowMenu(12);
    }

    public void OpenInAppWindow()
    {
        UpdateMoneyTexts();
        ShowMenu(13);
    }

    public void UpdateMoneyTexts() {
        for (int i = 0; i < moneyTexts.Length; i++)
        {
            moneyTexts[i].text = PlayerData.instance.gold.ToString();
        }
        // enabled is the component flag, not whether the panel is active, so UpdateInfo can run
        // while the upgrades panel is hidden.
        if (upgradesMenu.enabled)
            upgradesMenu.UpdateInfo();
    }

    private void LoadScene(string name)
    {
        // Time scale is reset to 1 so a paused or slowed state does not carry into the next scene.
        Time.timeScale = 1;
        PlayerData.instance.loadSceneName = name;
        // The requested name is stored in PlayerData.loadSceneName, and the scene named loading is
        // opened in its place.
        SceneManager.LoadScene("loading");
    }

    public void LoadGameScene()
    {
        SetGameType(GameType.Deafult);
        LoadScene("game");
    }

    public void OnEarnButtonClick()
    {
        MIBEVO_Show.Instance.ShowIncentivized();
    }

    public void LoadSandBox()
    {
        PlayerData.instance.isDailyMissions = false;
        SetGameType(GameType.Sandbox);
        LoadScene("game");
    }

    public void SetGameType(GameType type)
    {
        PlayerData.instance.gameType = type;
    }

    public GameType GetGameType()
    {
        return PlayerData.instance.gameType;
    }
}
