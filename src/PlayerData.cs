/*
 * Holds the player's progress in one persistent component and mirrors it to PlayerPrefs under flat
 * string keys built from array indices. Awake keeps the first instance across scenes and calls
 * LoadData. LoadData either reads every key or, when no "money" key exists, resets everything to
 * defaults. Gold and the ads flag are written through on every set; the other fields stay in
 * memory until SaveData runs, which happens on application quit. AddExp and AddMoney update
 * progress and raise the OnAddLevel and OnAddMoney callbacks so the UI can refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using OneLine;

public class PlayerData : MonoBehaviour
{
    public bool isDebug;
    public bool isGameScene;
    [Space]
    public string loadSceneName = "game";
    /// <summary>
    /// Each get rereads the "needAds" key, so a missing key counts as true. Each set writes 1 or 0
    /// and saves at once.
    /// </summary>
    public bool isNeedAds
    {
        get
        {
            _isNeedAds = PlayerPrefs.GetInt("needAds", 1);
            return _isNeedAds == 1;
        }
        set
        {
            _isNeedAds = value ? 1 : 0;
            PlayerPrefs.SetInt("needAds", _isNeedAds);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Holds the last value read or written; the property never returns it without rereading
    /// preferences.
    /// </summary>
    int _isNeedAds = 1;

    [Space]
    public bool isDailyMissions;
    /// <summary>
    /// Set by the first Awake; other components reach the game state through it, for example
    /// DialogPanel reads gameType and isDailyMissions.
    /// </summary>
    public static PlayerData instance;

    public DateTime timeDailyJob;
    public List<int> randomDailyMissions;
    public int indexOfSelectedDailyMission;
    public int dailyReward;
    public bool isShowingDailyScreen;
    public bool accoplishedDailyMission;

    public int selectedCountry = 1;
    /// <summary>
    /// These are running totals for achievements: the earned total grows by each positive AddMoney
    /// amount, and the spent total grows by the size of each negative one.
    /// </summary>
    public int earnedGoldForAchievement;
    public int spendedGoldForAchievement;
    int _gold;
    /// <summary>
    /// Every get rereads "money", which is 0 when the key is missing, and every set saves
    /// immediately. The setter is private, so changes go through AddMoney or LoadDefault.
    /// </summary>
    public int gold
    {
        get
        {
            _gold = PlayerPrefs.GetInt("money");
            return _gold;
        }
        private set
        {
            _gold = value;
            PlayerPrefs.SetInt("money", _gold);
            PlayerPrefs.Save();
        }
    }

    public bool tutorialShow;
    public int stepForRewards;

    [OneLine]
    public RewardForLevel[] rewardForLevel;

    [Header("Country")]
    public Country[] countrys;
    public int enemyCountry;

	[Header("Upgrades")]
	public UpgradeParam[] upgradeParams;

	public int upgradeStepCost = 10;

	public int allBattlesCount = 50;
	[Header("Battle")]
	public int selectedLocationBattleId;

    public int selectedLevel;
    public int currentMaxLevel;
    [OneLine]
    public List<LVLINFO> levels;
    [OneLine]
    public List<LVLINFO> dailyLevels;
    public int sandboxReward = 100;
    

    [Header("Other")]
    public int countWins;
	[Header("Other")]
    public int countLose;

	public GameType gameType;
    [Header("PlayerLevel")]
    [SerializeField]
    private int playerLevel = 1;
    [SerializeField]
    private int playerExp;
	public int playerStartLevelExpCount = 350;
	public int playerStepLevelExpCount = 150;
    public int playerMaxLevel = 15;

    public int winAtMissionExp = 50;
    public int winAtSandBoxExp;
    public int loseAtMissionExp;

    public string[] ranksSever = new string[] { "StaffSergeant", "MasterSergeant", "SergeantMajor", "Cmd.SergeantMajor", "SecondLieutenant", "FirstLieutenant", "Captain", "Major", "Lt.Colonel", "Colonel", "BrigadierGeneral", "MajorGeneral", "Lt.General", "General", "ArmyGeneral" };
    public string[] ranksDvor = new string[] { "Staff Sergeant", "Master Sergeant", "Sergeant Major", "Cmd. Sergeant Major", "Second Lieutenant", "First Lieutenant", "Captain", "Major", "Lt. Colonel", "Colonel", "Brigadier General", "Major General", "Lt. General", "General", "Army General" };
    public string[] ranksDivan = new string[] { "Staff Sergeant", "Master Sergeant", "Sergeant Major", "Cmd. Sergeant Major", "Second Lieutenant", "First Lieutenant", "Captain", "Major", "Lt. Colonel", "Colonel", "Brigadier General", "Major General", "Lt. General", "General", "Army General" };

    public Sprite[] avatars;
    public int minMissions;
    public int maxMissions;

    [HideInInspector]
    public bool isNeedOpenAchievementScreen; 

    /// <summary>
    /// The index picks a rank key that is prefixed for localization, so index 0 looks up
    /// "Rank.StaffSergeant".
    /// </summary>
    public string GetRunkTitleForSever(int index)
    {
        return MonoSingleton<LocalizationService>.Instance.GetTextByKey("Rank." + ranksSever[index]);
    }

    [Header("Achievements")]
    public AchievementsData achievementsData;

    [HideInInspector]
    public bool isChanging;

    /// <summary>
    /// Raises currentMaxLevel by one and passes the new value to UnlockUnit; nothing reaches
    /// preferences until SaveData.
    /// </summary>
    public void AddLevel()
    {
        currentMaxLevel++;

        if(UnlockUnit != null)
        {
            UnlockUnit(currentMaxLevel);
        }
    }

    public System.Action OnAddLevel;
    public System.Action OnAddMoney;
    public System.Action AirStrikeAction;
    public System.Action<int> CompleteLastMissionAction;
    public System.Action<int> UnlockUnit;

    /// <summary>
    /// Only the first instance survives scene loads and loads saved data; a later copy destroys its
    /// own GameObject. Every instance still turns off screen sleep.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;

            LoadData();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Initialize()
    {
        tutorialShow = false;
    }

    public void LoadData()
    {
        Debug.Log("Load data");
        // The "money" key marks an existing save because LoadDefault writes it at once through the
        // gold setter; any other key that is missing reads as 0, the level as 1.
        if (!PlayerPrefs.HasKey("money"))
        {
            LoadDefault();
            return;
        }

        {
            for (int i = 0; i < countrys.Length; i++)
            {
                for (int j = 0; j < countrys[i].possibleVehicles.Length; j++)
                {
                    for (int k = 0; k < countrys[i].possibleVehicles[j].upgrades.Length; k++)
                    {
                        // Keys must match SaveData exactly; for example, country 0, vehicle 1,
                        // upgrade 2 reads "countrys0possibleVehicles1upgrades2".
                        countrys[i].possibleVehicles[j].upgrades[k] = PlayerPrefs.GetInt("countrys" + i + "possibleVehicles" + j + "upgrades" + k);
                    }
                }


                // currentMaxLevel and timeDailyJob do not depend on i, so they are read once per
                // country with the same result.
                currentMaxLevel = PlayerPrefs.GetInt("currentMaxLevel");
                for (int j = 0; j < countrys[i].SandBoxBattleCount.Length; j++)
                {
                    countrys[i].SandBoxBattleCount[j] = PlayerPrefs.GetInt("countrys" + i + "SandBoxBattleCount" + j);
                }
                timeDailyJob = DateTimeSaver.GetDateTime("time", DateTime.Now);
                countrys[i].spendedMoneyForUpgrades = PlayerPrefs.GetInt("countrys" + i + "spendedMoneyForUpgrades");
                countrys[i].winCount = PlayerPrefs.GetInt("countrys" + i + "winCount");
                countrys[i].battlesCount = PlayerPrefs.GetInt("countrys" + i + "battlesCount");
            }

            // There are three daily mission slots, or thirty with isDebug. Starting from an empty
            // list, each pass appends a slot and fills it from the "element i = " key written by
            // SaveData.
            for (int i = 0; i < (isDebug ? 30 : 3); ++i)
            {
                if(randomDailyMissions.Count < (isDebug ? 30 : 3))
                {
                    randomDailyMissions.Add(0);
                    randomDailyMissions[i] = PlayerPrefs.GetInt(string.Format("element {0} = ", i), 0);
                }
            }

            countWins = PlayerPrefs.GetInt("countWins");
            countLose = PlayerPrefs.GetInt("countLose");
            tutorialShow = PlayerPrefs.GetInt("tutorialShow") == 1 ? true : false;
            playerExp = PlayerPrefs.GetInt("playerExp");
            // The level comes straight from preferences and is 1, as LoadDefault sets it, when the key is missing.
            playerLevel = PlayerPrefs.GetInt("playerLevel", 1);
            earnedGoldForAchievement = PlayerPrefs.GetInt("earnedGoldForAchievement");
            spendedGoldForAchievement = PlayerPrefs.GetInt("spendedGoldForAchievement");

            for (int i = 0; i < achievementsData.achievements.Length; i++)
            {
                achievementsData.achievements[i].info.Completed = PlayerPrefs.GetInt("achievementsData.achievements" + i + "Completed") == 1 ? true : false;
                achievementsData.achievements[i].info.Value = PlayerPrefs.GetInt("achievementsData.achievements" + i + "Value");
                achievementsData.achievements[i].info.GiveRewardToPlayer = PlayerPrefs.GetInt("achievementsData.achievements" + i + "GiveRewardToPlayer") == 1 ? true : false;
            }
        }

    }

    /// <summary>
    /// Resets all progress in memory. Only gold is written immediately, so the rest reaches
    /// preferences at the next SaveData.
    /// </summary>
    void LoadDefault()
    {
        Debug.Log("load default");

        this.gold = 500;
        this.countWins = 0;
        this.countLose = 0;
        playerExp = 0;
        playerLevel = 1;
        timeDailyJob = DateTime.Now.AddDays(-1);
        // Gold ends at 20000 only in a debug build with isDebug set; in every other case the
        // second check leaves it at 500.
        if (Debug.isDebugBuild) {
			gold = 20000;
		}
		if (!isDebug) {
			gold = 500;
		}
		currentMaxLevel = 0;
        // Debug builds with isDebug unlock up to the last reward index, so 20 entries in
        // rewardForLevel give a currentMaxLevel of 19.
        if (Debug.isDebugBuild && isDebug)
        {
            currentMaxLevel = rewardForLevel.Length - 1;
        }

        randomDailyMissions.Clear();

        {
            for (int i = 0; i < countrys.Length; i++)
            {
                for (int j = 0; j < countrys[i].possibleVehicles.Length; j++)
                {
                    for (int k = 0; k < countrys[i].possibleVehicles[j].upgrades.Length; k++)
                    {
                        countrys[i].possibleVehicles[j].upgrades[k] = 0;
                    }
                }
                for (int j = 0; j < countrys[i].SandBoxBattleCount.Length; j++)
                {
                    countrys[i].SandBoxBattleCount[j] = 0;
                }
                countrys[i].spendedMoneyForUpgrades = 0;
                countrys[i].winCount = 0;
                countrys[i].battlesCount = 0;
            }
        }

        earnedGoldForAchievement = 0;
        spendedGoldForAchievement = 0;

        for(int i = 0; i < achievementsData.achievements.Length; i++)
        {
            achievementsData.achievements[i].info.Completed = false;
            achievementsData.achievements[i].info.Value = 0;
            achievementsData.achievements[i].info.GiveRewardToPlayer = false;
        }

        Initialize();
    }

    /// <summary>
    /// Writes every field that LoadData reads, using the same key strings, then flushes once with
    /// PlayerPrefs.Save.
    /// </summary>
    public void SaveData()
    {
        {
            for (int i = 0; i < countrys.Length; i++)
            {
                for (int j = 0; j < countrys[i].possibleVehicles.Length; j++)
                {
                    for (int k = 0; k < countrys[i].possibleVehicles[j].upgrades.Length; k++)
                    {
                        PlayerPrefs.SetInt("countrys" + i + "possibleVehicles" + j + "upgrades" + k, countrys[i].possibleVehicles[j].upgrades[k]);
                    }
                }
                PlayerPrefs.SetInt("currentMaxLevel", currentMaxLevel);
                for (int j = 0; j < countrys[i].SandBoxBattleCount.Length; j++)
                {
                    PlayerPrefs.SetInt("countrys" + i + "SandBoxBattleCount" + j, countrys[i].SandBoxBattleCount[j]);
                }

                PlayerPrefs.SetInt("countrys" + i + "spendedMoneyForUpgrades", countrys[i].spendedMoneyForUpgrades);
                PlayerPrefs.SetInt("countrys" + i + "winCount", countrys[i].winCount);
                PlayerPrefs.SetInt("countrys" + i + "battlesCount", countrys[i].battlesCount);
            }
            
            for (int i = 0; i < randomDailyMissions.Count; ++i)
            {
                PlayerPrefs.SetInt(string.Format("element {0} = ", i), randomDailyMissions[i]);
            }
        
            DateTimeSaver.SetDateTime("time", timeDailyJob);
            

            PlayerPrefs.SetInt("countWins", countWins);
            PlayerPrefs.SetInt("countLose", countLose);
            PlayerPrefs.SetInt("tutorialShow", tutorialShow ? 1 : 0);
            PlayerPrefs.SetInt("playerLevel", playerLevel);
            PlayerPrefs.SetInt("playerExp", playerExp);
            PlayerPrefs.SetInt("earnedGoldForAchievement", earnedGoldForAchievement);
            PlayerPrefs.SetInt("spendedGoldForAchievement", spendedGoldForAchievement);

            for (int i = 0; i < achievementsData.achievements.Length; i++)
            {
                PlayerPrefs.SetInt("achievementsData.achievements" + i + "Completed", achievementsData.achievements[i].info.Completed ? 1 : 0);
                PlayerPrefs.SetInt("achievementsData.achievements" + i + "Value", achievementsData.achievements[i].info.Value);
                PlayerPrefs.SetInt("achievementsData.achievements" + i + "GiveRewardToPlayer", achievementsData.achievements[i].info.GiveRewardToPlayer ? 1 : 0);
            }

            PlayerPrefs.Save();
       }        
    }

    /// <summary>
    /// Progress kept only in fields is stored here when the app quits normally.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveData();
    }

    public void SetTutorialShownAndSave()
    {
        tutorialShow = true;

        // Sets the key without calling PlayerPrefs.Save, so it is flushed by the next save.
        PlayerPrefs.SetInt("tutorialShow", tutorialShow ? 1 : 0);
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        // Deletes every preference, not only this class's keys. The in-memory fields keep their
        // values, apart from tutorialShow.
        PlayerPrefs.DeleteAll();

        Initialize();
    }

	public int GetPlayerLevel() {
		return this.playerLevel;
	}

    public void AddExp(int value)
    {
        // Experience is added only while playerLevel is below playerMaxLevel. At most one level
        // is gained per call and the rest carries over: at level 1 the threshold is 500, so adding
        // 620 leaves 120 at level 2. Reaching exactly the threshold does not level up.
        if (playerLevel < playerMaxLevel) {
            playerExp = playerExp + value;
            if (playerExp > GetExpToNextLevel()) {
                playerExp = playerExp - GetExpToNextLevel();
                AddOneLevel();
            }
        }        
    }

	public int GetExp()
	{
		return playerExp;
	}

	public int GetExpToNextLevel()
	{
        // Levels 1 and 2 cost the same because a zero multiplier is raised to one: 350 + 1*150 =
        // 500 for both, then 650 at level 3.
        return this.playerStartLevelExpCount + ((this.playerLevel - 1 == 0 ? 1 : (this.playerLevel - 1)) * this.playerStepLevelExpCount);
	}

    public int GetExpToLevel(int lvl)
    {
        // Uses lvl without that adjustment, so GetExpToLevel(1) is 500 and GetExpToLevel(2) is
        // 650.
        return this.playerStartLevelExpCount + ((lvl) * this.playerStepLevelExpCount);
    }

    void AddOneLevel()
    {
        playerLevel++;

        PoppupController.instance.poppup.ShowRank(GetRunkTitleForSever(playerLevel - 1), "you reached new rank".ToUpper(), avatars[playerLevel - 1]);
        
        
        
        if(OnAddLevel != null)
            OnAddLevel();
    }

    public void AddMoney(int value)
    {
        if (value > 0)
        {
            earnedGoldForAchievement += value;
        }
        else if (value < 0)
        {
            // A negative amount is subtracted, so spending 30 adds 30 to the spent total.
            spendedGoldForAchievement -= value;
        }

        // The gold property saves the new total at once; no lower bound is applied here.
        gold = gold + value;

        if(OnAddMoney != null)
            OnAddMoney();

        // Menu labels are refreshed only when a MenuController exists.
        if (MenuController.instance)
        {
            MenuController.instance.UpdateMoneyTexts();
        }
    }

	public void DebugInitLevels()
	{
		// Appends 51 entries with ids 0 to 50 to whatever levels already holds.
		for (int i = 0; i <= 50; i++)
		{
			levels.Add(new LVLINFO(i, TypeOfEnemy.Green));
		}
	}
}

[System.Serializable]
public class LVLINFO
{
    public int id;
    public TypeOfEnemy typeOfEnemy;

	public LVLINFO(int id, TypeOfEnemy enemy)
    {
        this.id = id;
		this.typeOfEnemy = enemy;
    }
}

[System.Serializable]
public class RewardForLevel
{
    public int winReward;
}

/// <summary>
/// These are the game-side achievement keys used by AchievementController and
/// SampleServicesBehavior.
/// </summary>
public static class AchievementsName
{
    public static string Ach1 = "ach1";
    public static string Ach2 = "ach2";
}
