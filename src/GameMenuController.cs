/*
 * Controls the in-battle UI. It swaps between the menus array by index (0 game, 1 pause, 2 choose
 * army, 3 win, 4 lose, 5 confirm), sets the time scale for each, and sends scene changes through
 * the loading scene. The win and lose screens start a coroutine that polls rewarded-ad
 * availability to show the x2 buttons. Pressing x2 stops the polling and shows the ad, and the
 * static IncentivizedComplited event then calls AddX2 to pay the reward again. ShowWinMenu also
 * advances and saves level progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenuController : MonoBehaviour
{
    public GameObject cameraControlJoystickGO;
    public GameObject chooseArmyMenuGO;
    public ChooseArmyMenu chooseArmyMenu;
    public GameObject battleUIGO;
    public GameObject[] menus;
    public Slider allHealthSlider;
    public GameObject NextLevelButtonGO;
    public Text[] rewardTexts;
    public GameObject[] x2ButtonGOs;
    public Text winSideText;
    public Text leftSideText;
    public Text rightSideText;

    private Coroutine checkCoroutine;

    public Action OnAllBattlesWin;

    private void Awake()
    {
        SetActiveCameraControlJoystick(false);
        DeactivatedChooseArmyMenu(false);
        SetActiveBattleUI(false);
        // The event is static, so OnDestroy must unsubscribe or the destroyed menu would stay in
        // its invocation list.
        MIBEVO_Show.IncentivizedComplited += AddX2;
    }
    private void OnDestroy()
    {
        MIBEVO_Show.IncentivizedComplited -= AddX2;
    }

    void Start()
    {
        if (PlayerData.instance.gameType == GameType.Sandbox)
        {
            leftSideText.text = "SIDE 1";
            rightSideText.text = "SIDE 2";
        }
    }

    private WaitForSeconds checkDelay = new WaitForSeconds(0.5f);

    /// <summary>
    /// WaitForSeconds uses scaled time; at the 0.5 time scale set by the win and lose menus, each
    /// 0.5-second check takes about one real second.
    /// </summary>
    private IEnumerator CheckIncentivized()
    {
        while (this.enabled)
        {
            SetActiveX2ButtonGOs(MIBEVO_Show.IncentivizedAvailable);
            yield return checkDelay;
        }
    }

    public void ActivatedChooseArmyMenu()
    {
        SetActiveChooseArmyMenu(true);
        PlayerData.instance.isChanging = false;
    }

    public void DeactivatedChooseArmyMenu(bool isStart = false)
    {
        SetActiveChooseArmyMenu(false);
        // Awake passes true, so the startup hide does not set isChanging.
        if (!isStart)
        {
            PlayerData.instance.isChanging = true;
        }
    }

    public void ActivateBattleUI()
    {
        SetActiveBattleUI(true);
    }

    private void SetActiveBattleUI(bool value)
    {
        battleUIGO.SetActive(value);
    }

    private void SetActiveChooseArmyMenu(bool value)
    {
        // Only turns the joystick on; hiding the menu leaves the joystick as it is.
        if (value)
        {
            SetActiveCameraControlJoystick(value);
        }
        chooseArmyMenuGO.SetActive(value);
    }

    public void SetActiveCameraControlJoystick(bool value)
    {
        cameraControlJoystickGO.SetActive(value);
    }

    public void OnStartBattleClick()
    {
        switch (PlayerData.instance.gameType)
        {
            case GameType.Deafult:
                GameController.instance.StartBattle();
                break;
            case GameType.Sandbox:
                GameController.instance.GoToNextSandboxPoint();
                break;
            default:
                break;
        }
    }
    private void ShowMenu(int id)
    {
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].SetActive(false);
        }
        menus[id].SetActive(true);
    }

    public void ShowGameMenu()
    {
        Time.timeScale = 1;
        ShowMenu(0);
    }

    public void HideGameMenu()
    {
        menus[0].SetActive(false);
    }

    public void ShowPauseMenuMenu()
    {
        Time.timeScale = 0;
        ShowMenu(1);
    }

    public void ShowChooseArmy()
    {
        ShowMenu(2);
    }

    public void ActivateChooseArmy()
    {
        chooseArmyMenuGO.SetActive(true);
    }

    public void ShowWinMenu()
    {
        checkCoroutine = StartCoroutine(CheckIncentivized());
        Time.timeScale = 0.5f;
        ShowMenu(3);
        // In default mode, winning the final battle (selectedLevel at allBattlesCount - 1 or
        // beyond) fires OnAllBattlesWin and hides the next-level button. Otherwise, winning the
        // highest unlocked level reports it, unlocks the next level and saves. Example:
        // currentMaxLevel 4 with selectedLevel 4 calls the completion action with 4, raises the
        // maximum to 5, calls UnlockUnit with 5, then saves.
        if ((PlayerData.instance.selectedLevel >= PlayerData.instance.allBattlesCount - 1) && (PlayerData.instance.gameType == GameType.Deafult))
        {
            if (OnAllBattlesWin != null)
            {
                OnAllBattlesWin();
            }
            NextLevelButtonGO.SetActive(false);
        }
        else if ((PlayerData.instance.gameType == GameType.Deafult) && PlayerData.instance.selectedLevel == PlayerData.instance.currentMaxLevel)
        {
            if (PlayerData.instance.CompleteLastMissionAction != null)
            {
                PlayerData.instance.CompleteLastMissionAction.Invoke(PlayerData.instance.currentMaxLevel);
            }
            PlayerData.instance.currentMaxLevel++;
            if (PlayerData.instance.UnlockUnit != null)
            {
                PlayerData.instance.UnlockUnit.Invoke(PlayerData.instance.currentMaxLevel);
            }
            PlayerData.instance.SaveData();
        }
        if (PlayerData.instance.gameType == GameType.Sandbox)
        {
            NextLevelButtonGO.GetComponentInChildren<Text>().text = "NEW BATTLE";
        }
    }

    public void ShowLoseMenu()
    {
        checkCoroutine = StartCoroutine(CheckIncentivized());
        Time.timeScale = 0.5f;
        ShowMenu(4);
    }

    public void ShowConfirmText()
    {
        ShowMenu(5);
    }

    private void LoadScene(string name)
    {
        AudioManager.instance.ClearVehicleAudios();
        // Pause, win and lose change the time scale, so it is reset to 1 before leaving; the
        // target name is stored in PlayerData before the loading scene is loaded.
        Time.timeScale = 1;
        PlayerData.instance.loadSceneName = name;
        SceneManager.LoadScene("loading");
    }

    public void OnResumeButtonClick()
    {
        ShowGameMenu();
    }

    public void OnRestartButtonClick()
    {
        AudioManager.instance.additiveMusic.StopAdditiveMusic();
        AudioManager.instance.StopSirena();
        LoadScene("game");
    }

    public void OnMenuButtonClick()
    {
        AudioManager.instance.additiveMusic.StopAdditiveMusic();
        AudioManager.instance.StopSirena();
        PlayerData.instance.isGameScene = false;
        // A daily mission counts as accomplished only when the battle was won.
        if (PlayerData.instance.isDailyMissions)
        {
            if (GameController.instance.isWin)
            {
                PlayerData.instance.accoplishedDailyMission = true;
            }
        }
        LoadScene("menu");
    }

    public void SetHealthSliderValue(float healthTeam0, float healthTeam1)
    {
        if (healthTeam0 < 0)
        {
            // Negative health is raised to a tiny positive value before computing team 0's share.
            // Example: 30 and -5 give 30 / 30.00001, close to 1; two negative values give 0.5.
            healthTeam0 = 0.00001f;
        }
        if (healthTeam1 < 0)
        {
            healthTeam1 = 0.00001f;
        }
        allHealthSlider.value = healthTeam0 / (healthTeam0 + healthTeam1);
    }

    public void OnNextLevelButtonClick()
    {
        AudioManager.instance.additiveMusic.StopAdditiveMusic();
        if (!PlayerData.instance.isDailyMissions)
        {
            PlayerData.instance.selectedLevel++;
            // selectedLevel is raised even past the last level; the enemy country is updated only
            // when that index exists.
            if (PlayerData.instance.levels.Count > PlayerData.instance.selectedLevel)
            {
                PlayerData.instance.enemyCountry = (int)PlayerData.instance.levels[PlayerData.instance.selectedLevel].typeOfEnemy;
            }
            LoadScene("game");
        }
        else
        {
            PlayerData.instance.isShowingDailyScreen = true;
            PlayerData.instance.isGameScene = false;
            LoadScene("menu");
        }
    }

    private int reward;
    public void SetRewardText(int value)
    {
        // Tweens the reward field from its current value to value over 0.5 seconds and writes it
        // to every reward text on each step; when the tween finishes, reward holds value, which
        // AddX2 reads.
        DOTween.To(() => reward, x => reward = x, value, 0.5f).OnUpdate(() =>
         {
             for (int i = 0; i < rewardTexts.Length; i++)
             {
                 rewardTexts[i].text = reward.ToString();
             }
         });
    }

    public void OnX2ButtonClick()
    {
        if (MIBEVO_Show.IncentivizedAvailable)
        {
            // Stops the polling first, so availability checks no longer toggle the x2 buttons;
            // AddX2 hides them once the reward is granted.
            StopCoroutine(checkCoroutine);
            MIBEVO_Show.Instance.ShowIncentivized();
        }
    }

    private void AddX2()
    {
        Debug.Log("-----------------------------x2--------------------");
        // Pays the shown reward a second time, then animates the text to double, so the displayed
        // total becomes twice the reward.
        PlayerData.instance.AddMoney(reward);
        PlayerData.instance.SaveData();
        SetRewardText(reward * 2);
        SetActiveX2ButtonGOs(false);
    }

    private void SetActiveX2ButtonGOs(bool value)
    {
        for (int i = 0; i < x2ButtonGOs.Length; i++)
        {
            x2ButtonGOs[i].SetActive(value);
        }
    }

    public void SetWinSideText(string text, bool enable = true)
    {
        winSideText.text = text;
        winSideText.gameObject.SetActive(enable);
    }

    public void RemoveAllBots()
    {
        // Unity's object bool check skips the audio cleanup when no AudioManager exists.
        if (AudioManager.instance)
        {
            AudioManager.instance.ClearVehicleAudios();
        }
        GameController.instance.botController.RemoveAllBots();
        chooseArmyMenu.OnRemoveAllUnits();
    }
}
