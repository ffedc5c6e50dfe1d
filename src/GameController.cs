/*
 * Sets up and ends one battle scene according to PlayerData's game type. Awake calls Beginning,
 * which picks the location, gives each team a start point, and then either spawns bots and moves
 * the camera (default) or opens army selection (sandbox). In sandbox, GoToNextSandboxPoint steps
 * through the placement zones and calls StartBattle after the last one. Win and Lose share the
 * isGameEnd flag, so only the first ending is processed. That ending then shows a menu, grants and
 * saves a reward, and shows the first queued popup after delayBeforeFinish. The static instance,
 * PlayerData.instance and the countVehicles matrix are the state shared across these steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public static GameController instance;
	/// <summary>
	/// One queued popup; isAch decides whether ShowPopUp uses the achievement or the rank display.
	/// </summary>
	public struct SettingsForPopUp
	{
		public string text;
		public string description;
		public Sprite sprite;
		public bool isAch;
		public SettingsForPopUp(string text, string description, Sprite sprite, bool isAch)
		{
			this.text = text;
			this.description = description;
			this.sprite = sprite;
			this.isAch = isAch;
		}
	}
	public BotController botController;
	public LocationController locationController;
	public CameraController cameraController;
	public GameMenuController gameMenu;
	public Animation_Controller animation_Controller;
	public MissionController missionController;
	public DialogsController dialogsController;
	public Transform bulletsParent;
	private Transform startPoint;

	[SerializeField]
	private Text goldText;

	public bool isWin;

	/// <summary>
	/// Number of sandbox placement stages: curSandboxPoint goes 0 → 1 (camera moves, zone 1 shown),
	/// then 1 → 2 starts the battle.
	/// </summary>
	private int countSandboxPoints = 2;

	[HideInInspector]
	public int curSandboxPoint;

	private Transform startCameraTransform;

	/// <summary>
	/// Indexed [team, country]; Start sizes it, and CheckIsTargetBattleForAchievement reads its
	/// first two rows.
	/// </summary>
	public int[,] countVehicles;
	/// <summary>
	/// Receives the updated matchup count after a sandbox battle between two single-country armies
	/// is recorded.
	/// </summary>
	public System.Action<int> OnSanboxBattleStart;

	[HideInInspector]
	public int savedMoney;

	[HideInInspector]
	public bool isStartShooting = false;


	public bool isStartBattle = false;

	public float delayBeforeFinish = 1f;
	/// <summary>
	/// Set by the first Lose, Win or DebugWin, so the finishing steps run once per battle.
	/// </summary>
	private bool isGameEnd = false;

	public System.Action OnlyOneTypeOfUnits;
	public System.Action WinWithSaved100PTS;

	public List<SettingsForPopUp> settingsForPopUps;

	private int reward;

	/// <summary>
	/// Beginning runs here, before Start, so instance is set before this object's Start reads
	/// instance.botController.
	/// </summary>
	void Awake()
	{
		Debug.Log("AWAKE");
		settingsForPopUps = new List<SettingsForPopUp>();
		Beginning();

		UpdateGoldText();
	}

	public void UpdateGoldText()
	{
		// Without PlayerData the gold label is left unchanged.
		if(PlayerData.instance)
		{
			goldText.text = (PlayerData.instance.gold).ToString();
		}
	}

	public void Beginning()
	{
		if(AudioManager.instance)
		{
			AudioManager.instance.ClearVehicleAudios();
		}
		instance = this;
		// missionController must be initialised before currentlevel is read in the default branch.
		missionController.Init();

		switch (PlayerData.instance.gameType)
		{
			case GameType.Deafult:
				{
					LevelInfo currentLevelInfo = missionController.currentlevel;

					locationController.SetLocationById(currentLevelInfo.selectedLocationId, currentLevelInfo.selectedBattleFieldId);

					// Team i gets start point i of the selected battle field, so startPoints needs
					// at least as many entries as teamsInfos.
					for (int i = 0; i < botController.teamsInfos.Length; i++)
					{
						botController.teamsInfos[i].startPlace = locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startPoints[i];
					}

					// OnTheWay missions spawn from the first entry of botSpawnZoneForOnTheWay
					// instead of at the start points.
					if (currentLevelInfo.MissionType != MissionType.OnTheWay)
					{
						botController.SpawnBotsAtStart();
					}
					else
					{
						botController.SpawnBotOnTheWay(currentLevelInfo.botSpawnZoneForOnTheWay[0]);
					}

					cameraController.SetCameraStartPosition(locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startCameraPositionTransform);
					cameraController.SetCameraTargetObject(locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].objectToLookCameraTransform, locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startCameraPositionTransform.position, locationController.locations[locationController.selectedLocationId].transform.position);

					// Moves the camera toward team 0's start point when currentMaxLevel is at
					// least 0 or a daily mission is running.
					if (PlayerData.instance.currentMaxLevel >= 0 || PlayerData.instance.isDailyMissions)
					{
						MoveCamera();
					}

					locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].spawnZoneGO.SetActive(true);
					// The spawn zone becomes the reference that CameraOrbit's idle auto-turn stops
					// near.
					cameraController.cameraOrbit.RotateCameraToEnemy(locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].spawnZoneGO.transform);

					break;
				}
			case GameType.Sandbox:
				{
					if (PlayerData.instance.isNeedAds)
					{
						MIBEVO_Show.Instance.ShowNow();
					}

					locationController.SetRandomLocation();

					for (int i = 0; i < botController.teamsInfos.Length; i++)
					{
						botController.teamsInfos[i].startPlace = locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startPoints[i];
					}
					// Only the current zone is shown; curSandboxPoint is still 0 here unless it
					// was changed before Beginning.
					locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].sandboxSpawnZoneGOs[curSandboxPoint].SetActive(true);

					cameraController.SetCameraStartPosition(locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startCameraPositionTransform);

					cameraController.SetCameraTargetObject_v2(locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].objectToLookCameraTransform, locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startPoints[curSandboxPoint].position, locationController.locations[locationController.selectedLocationId].transform.position);

					cameraController.SetCameraTargetObject(locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].objectToLookCameraTransform, locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startCameraPositionTransform.position, locationController.locations[locationController.selectedLocationId].transform.position);

					instance.gameMenu.ActivatedChooseArmyMenu();

					// The camera stays movable while the player places units in sandbox mode.
					cameraController.cameraMove.isCanMove = true;
					break;
				}
		}

		if (AudioManager.instance)
		{
			// Background music is chosen by the selected location's map type.
			AudioManager.instance.additiveMusic.PlayAdditiveMusic(locationController.locations[locationController.selectedLocationId].typeOfMap);
		}
	}

	/// <summary>
	/// Shows an ad unless the current level's name equals an odd index below levelInfo.Length; with
	/// 6 entries, levels 1, 3 and 5 skip it. Ads also require isNeedAds.
	/// </summary>
	public void PlayAds()
	{
		bool isAdLevel = true;

		for (int i = 1; i < missionController.levelInfo.Length; i += 2)
		{
			if (missionController.currentlevel.name == i)
			{
				isAdLevel = false;
				break;
			}
		}

		if (isAdLevel && PlayerData.instance.isNeedAds) MIBEVO_Show.Instance.ShowNow();
	}

	public void MoveCamera()
	{
		// Has no effect in sandbox mode.
		if (PlayerData.instance.gameType == GameType.Deafult)
		{
			cameraController.MoveCameraToStartPosition(locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startPoints[0].position, true, true);
		}
	}

	public void GoToNextSandboxPoint()
	{
		// Resets the money flag and hides the army menu for the next placement stage; the camera
		// is locked while it moves.
		gameMenu.chooseArmyMenu.alreadyGotMoney = false;
		gameMenu.DeactivatedChooseArmyMenu(false);

		cameraController.cameraMove.isCanMove = false;

		locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].sandboxSpawnZoneGOs[curSandboxPoint].SetActive(false);
		// The zone just used is hidden before the index advances, so only one sandbox zone is
		// active at a time.
		curSandboxPoint++;

		if (curSandboxPoint < countSandboxPoints)
		{
			cameraController.MoveCameraToStartPosition(locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startPoints[curSandboxPoint].position, false, true);

			locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].sandboxSpawnZoneGOs[curSandboxPoint].SetActive(true);
		}
		else
		{
			startCameraTransform = locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].startCameraPositionTransform;
			// Flattens the scene's start camera transform itself to y = 0; the change stays on
			// that shared object.
			startCameraTransform.position = new Vector3(startCameraTransform.position.x, 0, startCameraTransform.position.z);

			cameraController.cameraMove.isCanMove = true;

			// The achievement check runs before StartBattle, so it sees the vehicle counts from
			// placement.
			CheckIsTargetBattleForAchievement();

			StartBattle();
		}
	}

	/// <summary>
	/// For each of the two teams, finds the one country that has vehicles; a team with none, or
	/// with units from two or more countries, stays -1 and ends the scan. Only two different single
	/// countries count: for example, team 0 only country 2 and team 1 only country 5 increment
	/// countrys[2].SandBoxBattleCount[5] and countrys[5].SandBoxBattleCount[2], save, and pass the
	/// second count to the event.
	/// </summary>
	private void CheckIsTargetBattleForAchievement()
	{
		int[] anArmyCountriesIds = new int[2] { -1, -1 };

		for (int i = 0; i < anArmyCountriesIds.Length; i++)
		{
			bool anArmyFind = false;
			int countryIdForArmy = -1;
			for (int j = 0; j < PlayerData.instance.countrys.Length; j++)
			{
				if (countVehicles[i, j] > 0)
				{
					// A second country in the same team clears the match and stops the scan of
					// that row.
					if (anArmyFind) { anArmyFind = false; break; }
					anArmyFind = true;
					countryIdForArmy = j;
				}
			}
			if (anArmyFind) anArmyCountriesIds[i] = countryIdForArmy;
			else break;
		}

		bool isTargetBattle = true;
		for (int i = 0; i < anArmyCountriesIds.Length; i++)
		{
			if (anArmyCountriesIds[i] == -1) isTargetBattle = false;
		}

		// Two armies from the same country do not count.
		if (anArmyCountriesIds[0] == anArmyCountriesIds[1]) isTargetBattle = false;

		if (!isTargetBattle) return;

		PlayerData.instance.countrys[anArmyCountriesIds[0]].SandBoxBattleCount[anArmyCountriesIds[1]]++;
		PlayerData.instance.countrys[anArmyCountriesIds[1]].SandBoxBattleCount[anArmyCountriesIds[0]]++;

		PlayerData.instance.SaveData();

		if (OnSanboxBattleStart != null) OnSanboxBattleStart.Invoke(PlayerData.instance.countrys[anArmyCountriesIds[1]].SandBoxBattleCount[anArmyCountriesIds[0]]);
	}

	void Start()
	{
		// Sized teams × countries; it needs PlayerData and instance, both of which exist after
		// Awake.
		countVehicles = new int[instance.botController.teamsInfos.Length, PlayerData.instance.countrys.Length];

		if (PlayerData.instance.gameType == GameType.Deafult)
		{
			PlayerData.instance.countrys[PlayerData.instance.selectedCountry].battlesCount++;
		}

		// Boosters stay hidden until StartBattle enables them.
		gameMenu.chooseArmyMenu.SetActiveBoosters(false);
		AudioManager.instance.PlayIngameBackgroundSound();
	}

	public void StartBattle()
	{
		gameMenu.chooseArmyMenu.SetActiveBoosters(true);

		botController.GetAllUnits();
		// Remaining placement points are kept so that Win can fire WinWithSaved100PTS when at
		// least 100 remain.
		savedMoney = gameMenu.chooseArmyMenu.pointsCount;

		isStartBattle = true;

		// Targets are assigned by mission type only after GetAllUnits has collected the units.
		botController.SetTargetsAtStart(missionController.currentlevel.MissionType);

		gameMenu.DeactivatedChooseArmyMenu(true);
		gameMenu.ActivateBattleUI();

		locationController.locations[locationController.selectedLocationId].battleFields[locationController.selectedBattleFieldId].spawnZoneGO.SetActive(false);

		AudioManager.instance.PlaySirena();

		PlayerData.instance.isGameScene = true;
	}

	/// <summary>
	/// Invoke looks the method up by its string name, so renaming InvokedLose breaks the delayed
	/// call without a compile error.
	/// </summary>
	[ContextMenu("Lose")]
	public void Lose()
	{
		if (isGameEnd)
			return;

		isGameEnd = true;

		isWin = false;
		Invoke("InvokedLose", delayBeforeFinish);
	}

	private void InvokedLose()
	{
		PlayerData.instance.countLose++;
		PlayerData.instance.SaveData();
		gameMenu.ShowLoseMenu();
		// The reward is 0 for a default loss but sandboxReward in sandbox mode; see GetReward.
		GetReward(false);
		ShowPopUp();
	}

	public void AddNewPopup(string text, string description, Sprite sprite, bool isAch)
	{
		settingsForPopUps.Add(new SettingsForPopUp(text, description, sprite, isAch));
	}

	/// <summary>
	/// Shows only the first queued popup and does not remove it from the list.
	/// </summary>
	public void ShowPopUp()
	{
		if (settingsForPopUps.Count > 0)
		{
			if (settingsForPopUps[0].isAch)
				PoppupController.instance.poppup.ShowAchievementGain(settingsForPopUps[0].text, settingsForPopUps[0].description, settingsForPopUps[0].sprite);
			else
				PoppupController.instance.poppup.ShowRankGain(settingsForPopUps[0].text, settingsForPopUps[0].description, settingsForPopUps[0].sprite);

		}
	}


	[ContextMenu("Win")]
	public void Win()
	{
		// Compares every ally type with the first; an empty list leaves isOneUnitType true, so the
		// event still fires.
		bool isOneUnitType = true;
		List<int> typeOfUnit = botController.typeOfAlly;

		for (int i = 0; i < typeOfUnit.Count; i++)
		{
			int firstUnitType = typeOfUnit[0];
			if (typeOfUnit[i] != firstUnitType)
			{
				isOneUnitType = false;
			}
		}
		if (isOneUnitType)
		{
			if (this.OnlyOneTypeOfUnits != null) this.OnlyOneTypeOfUnits.Invoke();
		}

		// Both bonus events fire on every call, even after the game has already ended, because
		// they come before the isGameEnd check.
		if (this.savedMoney >= 100)
		{
			if (WinWithSaved100PTS != null) WinWithSaved100PTS.Invoke();
		}

		if (isGameEnd)
			return;

		isGameEnd = true;

		if (PlayerData.instance.isDailyMissions)
		{
			// The daily mission is marked done right away, before the delayed win screen appears.
			PlayerData.instance.accoplishedDailyMission = true;
		}

		Invoke("InvokedWin", delayBeforeFinish);
	}

	/// <summary>
	/// Same as Win, but it finishes at once without the delay and does not mark a daily mission
	/// done.
	/// </summary>
	public void DebugWin()
	{
		bool isOneUnitType = true;
		List<int> typeOfUnit = botController.typeOfAlly;

		for (int i = 0; i < typeOfUnit.Count; i++)
		{
			int firstUnitType = typeOfUnit[0];
			if (typeOfUnit[i] != firstUnitType)
			{
				isOneUnitType = false;
			}
		}
		if (isOneUnitType)
		{
			if (this.OnlyOneTypeOfUnits != null) this.OnlyOneTypeOfUnits.Invoke();
		}

		if (this.savedMoney >= 100)
		{
			if (WinWithSaved100PTS != null) WinWithSaved100PTS.Invoke();
		}

		if (isGameEnd)
			return;

		isGameEnd = true;

		InvokedWin();
	}

	private void InvokedWin()
	{
		// Only default battles update win counters; sandbox wins skip statistics.
		switch (PlayerData.instance.gameType)
		{
			case GameType.Deafult:
				{
					PlayerData.instance.countWins++;
					PlayerData.instance.countrys[PlayerData.instance.selectedCountry].winCount++;

					PlayerData.instance.SaveData();

					// The rate prompt appears after a win with selectedLevel equal to 2.
					if (PlayerData.instance.selectedLevel == 2)
					{
						AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
					}

					break;
				}
			case GameType.Sandbox:
				{
					break;
				}
		}

		gameMenu.ShowWinMenu();
		GetReward(true);
		ShowPopUp();
	}

	private void GetReward(bool isWin)
	{
		AudioManager.instance.StopAllAudioSource();
		AudioManager.instance.PlayFinalSound(isWin);

		int countryId = PlayerData.instance.selectedCountry;
		int levelId = PlayerData.instance.selectedLevel;

		Country country = PlayerData.instance.countrys[countryId];

		switch (PlayerData.instance.gameType)
		{
			case GameType.Deafult:
				{
					// Default battles take winReward for the selected level on a win and nothing
					// on a loss.
					reward = isWin ? PlayerData.instance.rewardForLevel[levelId].winReward : 0;
					break;
				}
			case GameType.Sandbox:
				{
					// Sandbox pays sandboxReward on both win and loss.
					reward = PlayerData.instance.sandboxReward;
					break;
				}
		}

		// A daily mission win replaces whichever reward was chosen above.
		if (isWin && PlayerData.instance.isDailyMissions)
		{
			reward = PlayerData.instance.dailyReward;
		}

		PlayerData.instance.AddMoney(reward);
		gameMenu.SetRewardText(reward);
		PlayerData.instance.SaveData();
	}

	public void WinCheeet()
	{
		Win();
	}
}
