/*
 * Covers menu flows through Host: saving on Quit and loading on the next start, menu navigation,
 * the locked-mission popup, the loading slider, upgrade purchases, the profile and ranks, and
 * experience levels. The prefs file holds lines of name, type and value separated by tabs, and
 * some tests write it directly to set up a save. Go asserts that each click succeeds, and Shown
 * names the active menus.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Issue 5: first start and saved progress, menu navigation, upgrades, profile and ranks, loading screen.
public class MenuJobsTests
{
    static string NewPrefs() => Path.Combine(Path.GetTempPath(), "menu5-" + Path.GetRandomFileName());
    static PlayerData P => PlayerData.instance;

    static void Go(params string[] buttons)
    {
        // Host.Click returns null on success; otherwise it returns a message, such as "no active
        // button X", which fails the assertion.
        foreach (var b in buttons) Assert.Null(Host.Click(b));
    }

    // The one menu shown, by name.
    static string Shown() => string.Join(",", MenuController.instance.menus.Where(m => m.activeSelf).Select(m => m.name));

    [Fact]
    public void FirstStartShowsDefaultsAndQuitSavesProgressForTheNextRun()
    {
        var prefs = NewPrefs();
        Host.Start(seed: 1, prefsPath: prefs);
        Assert.Contains("sound Music: MenuMusic", Host.Sounds());
        Go("Back");
        Assert.Equal(500, P.gold);
        Assert.Equal(1, P.GetPlayerLevel());
        Assert.Contains("MenuUI/MainMenu/Gold: 500", Host.Screen());

        P.AddMoney(-100);
        P.countWins = 3;
        P.countLose = 2;
        P.currentMaxLevel = 4;
        // Adding 620 exp at level 1 passes the 500 threshold, giving level 2 with 120 left over.
        // Spending 100 shows up after reload as spendedGoldForAchievement 100.
        P.AddExp(620);
        P.countrys[2].possibleVehicles[1].upgrades[2] = 3;
        P.achievementsData.achievements[10].info.Completed = true;
        Host.Quit();

        Host.Start(seed: 1, prefsPath: prefs);
        Assert.Equal(400, P.gold);
        Assert.Equal((3, 2, 4, 2, 120, 3), (P.countWins, P.countLose, P.currentMaxLevel, P.GetPlayerLevel(), P.GetExp(), P.countrys[2].possibleVehicles[1].upgrades[2]));
        Assert.Equal(100, P.spendedGoldForAchievement);
        Assert.True(P.achievementsData.achievements[10].info.Completed);
        Assert.Empty(Engine.Errors);

        File.WriteAllText(prefs, "money\tint\t500\n"); // a first run stopped before it saved more
        Host.Start(seed: 1, prefsPath: prefs);
        // A save holding only money loads as level 1.
        Assert.Equal(1, P.GetPlayerLevel());
    }

    [Fact]
    public void MenuButtonsOpenTheirMenusAndALockedMissionOnlyShowsThePopup()
    {
        Host.Start(seed: 1, prefsPath: NewPrefs());
        Go("Back", "Play");
        Assert.Equal("ChooseSide", Shown());
        Assert.Contains("SideRed/Name: Red Army", Host.Screen());
        Go("SideBlue");
        Assert.Equal("ChooseEnemyOrUpgrades", Shown());
        // Choosing the blue side sets country 2 against enemy 1; opening Map1 sets the battle
        // location and the enemy to 0.
        Assert.Equal((2, 1), (P.selectedCountry, P.enemyCountry));
        Go("Map", "Map1");
        Assert.Equal("SelectLevel", Shown());
        Assert.Equal((0, 0), (P.selectedLocationBattleId, P.enemyCountry));
        Go("Back", "Missions", "Part2");
        var s = Host.Screen();
        Assert.DoesNotContain("[Mission3]", s);
        Assert.Contains("[Mission4]", s);
        Assert.Contains("[Mission6]", s);
        // With no missions won, Mission4 is locked. The click only shows the popup and plays the
        // tap sound: the scene stays on the menu, and selectedLevel stays 0.
        Go("Mission4");
        Assert.Contains("LockedPopup/Text: MISSION IS LOCKED", Host.Screen());
        Host.Frames(5);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, P.selectedLevel);
        Assert.Contains("sound Sfx: tap", Host.Sounds());
        Go("LockedOk", "Back", "Back");
        Assert.Equal("MainMenu", Shown());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnUnlockedMissionGoesThroughLoadingWhoseSliderFollowsTheProgress()
    {
        Host.Start(seed: 1, prefsPath: NewPrefs());
        P.currentMaxLevel = 1;
        Go("Back", "Play", "SideBlue", "Missions", "Part1", "Mission2");
        // Mission2 is selected as level 1 and goes through the loading scene. The slider reads
        // 0.25 after two frames and 0.5 after three, and the game scene is active four frames
        // later.
        Assert.Equal((1, 1, "game"), (P.selectedLevel, P.enemyCountry, P.loadSceneName));
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        Host.Frames(2);
        Assert.Contains("Loading/Progress: 0.25", Host.Screen());
        Host.Frames(1);
        Assert.Contains("Loading/Progress: 0.5", Host.Screen());
        Host.Frames(4);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuyingAnUpgradeSpendsRaisesSavesAndHidesAtTheLastStep()
    {
        var prefs = NewPrefs();
        Host.Start(seed: 1, prefsPath: prefs);
        Go("Back", "Play", "SideBlue", "Upgrades");
        var s = Host.Screen();
        Assert.Contains("UnitSoldier/Armor/Value: 60", s);
        Assert.Contains("UnitSoldier/Armor/Increment: +3", s);
        Assert.Contains("UnitSoldier/Armor/Price: 60", s);
        Assert.Contains("UnitPlane/Lock/Text: Unlocks at level 2", s);
        int max = -1, min = -1;
        MenuController.instance.upgradesMenu.OnMaxUpgradeLevel += v => max = v;
        MenuController.instance.upgradesMenu.OnUpgradeCheckMinLevel += v => min = v;
        Go("BuySoldierArmor");
        // The first buy costs 60, taking 500 to 440. It raises the step to 1 and the armor from 60
        // to 63, and both events report 1 and 0.
        Assert.Equal((440, 1, 1, 0), (P.gold, P.countrys[2].possibleVehicles[0].upgrades[0], max, min));
        s = Host.Screen();
        Assert.Contains("UnitSoldier/Armor/Value: 63", s);
        Assert.Contains("MenuUI/Upgrades/Gold: 440", s);
        Assert.Contains("sound Sfx: buyupgrade", Host.Sounds());
        // The new step is already written to the prefs file, before any Quit.
        Assert.Contains("countrys2possibleVehicles0upgrades0\tint\t1", File.ReadAllText(prefs));
        Go("BuySoldierArmor", "BuySoldierArmor", "BuySoldierArmor", "BuySoldierArmor");
        // After five buys, 300 gold has been spent and the armor is 60 + 5 * 3 = 75. At the last
        // step the buy button is hidden.
        Assert.Equal((200, 5), (P.gold, P.countrys[2].possibleVehicles[0].upgrades[0]));
        Assert.Equal("no active button BuySoldierArmor", Host.Click("BuySoldierArmor"));
        Assert.Contains("UnitSoldier/Armor/Value: 75", Host.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WithTooLittleGoldNothingIsBoughtAndTheThirdPressOpensTheShop()
    {
        Host.Start(seed: 1, prefsPath: NewPrefs());
        // With 50 gold left, the first two presses buy nothing and keep the Upgrades menu; the
        // third opens the Shop.
        P.AddMoney(-450);
        Go("Back", "Play", "SideBlue", "Upgrades", "BuyTankArmor", "BuyTankArmor");
        Assert.Equal((50, 0), (P.gold, P.countrys[2].possibleVehicles[1].upgrades[0]));
        Assert.Equal("Upgrades", Shown());
        Go("BuyTankArmor");
        Assert.Equal("Shop", Shown());
        Assert.Equal((50, 0), (P.gold, P.countrys[2].possibleVehicles[1].upgrades[0]));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ProfileShowsRankRecordAndExpAndRanksListTheExpStillNeeded()
    {
        Host.Start(seed: 1, prefsPath: NewPrefs());
        // 620 exp gives level 2 with 120 of 500, so the slider shows 0.24. Earned and spent gold
        // are counted separately: 40 and 30.
        P.AddExp(620);
        P.AddMoney(40);
        P.AddMoney(-30);
        P.countWins = 4;
        P.countLose = 1;
        Go("PopupClose", "Back", "Profile");
        var s = Host.Screen();
        foreach (var l in new[] { "Rank: MASTER SERGEANT", "Wins: 4", "Losses: 1", "Earned: 40", "Spent: 30", "Exp: 120/500 EXP", "ExpSlider: 0.24" })
            Assert.Contains("MenuUI/Profile/" + l, s);
        Assert.Equal("Rank2", Engine.AllObjects.First(o => o.name == "RankImage").GetComponent<Image>().sprite.name);
        Go("Ranks");
        s = Host.Screen();
        Assert.Contains("Rank3/Name: Sergeant Major", s);
        // Each rank lists the exp still needed to reach it, here 530 for Rank3.
        Assert.Contains("Rank3/Exp: 530 EXP TO UNLOCK", s);
        Assert.Empty(Engine.Errors);
    }

    // AddExp: reaching the threshold exactly keeps the level, one more point levels up once;
    // past the last level no exp is added.
    [Fact]
    public void ExpLevelsUpOnlyPastTheThresholdAndStopsAtTheMaxLevel()
    {
        Host.Start(seed: 1, prefsPath: NewPrefs());
        int ups = 0;
        P.OnAddLevel += () => ups++;
        P.AddExp(500);
        Assert.Equal((1, 500, 0), (P.GetPlayerLevel(), P.GetExp(), ups));
        P.AddExp(1);
        Assert.Equal((2, 1, 1), (P.GetPlayerLevel(), P.GetExp(), ups));
        // Once the max level is below the current level, the 900 exp is not added.
        P.playerMaxLevel = 1;
        P.AddExp(900);
        Assert.Equal((2, 1), (P.GetPlayerLevel(), P.GetExp()));
    }

    // A save at the top rank (15, 2400 exp): a mission win shows its result and keeps the rank, and the
    // profile still opens.
    [Fact]
    public void AWinAtTheTopRankShowsTheResultAndKeepsTheRank()
    {
        var prefs = NewPrefs();
        // The save puts the player at level 15 with 2400 exp.
        File.WriteAllText(prefs, "money\tint\t500\nplayerLevel\tint\t15\nplayerExp\tint\t2400\n");
        Host.Start(seed: 1, prefsPath: prefs);
        Go("Back", "Play", "SideBlue", "Missions", "Part1", "Mission1");
        Host.Wait(10);
        Go("ArmyTank");
        Host.Tap(540, 360);
        Host.Tap(740, 360);
        Go("StartBattle");
        Host.Wait(40);
        Assert.Contains("GameUI/Win/Title: VICTORY", Host.Screen());
        // After the win, the level and exp are unchanged at 15 and 2400.
        Assert.Equal((15, 2400), (P.GetPlayerLevel(), P.GetExp()));
        Go("Menu");
        Host.Wait(3);
        Go("Back", "Profile");
        Assert.Contains("MenuUI/Profile/Rank: ARMY GENERAL", Host.Screen());
        Assert.Empty(Engine.Errors);
    }

    // A debug build still starts with 500 gold and the first mission only, unless PlayerData.isDebug is set.
    [Fact]
    public void DebugBuildFirstStartKeepsTheDefaultGoldAndLevels()
    {
        Host.Start(debugBuild: true, seed: 1, prefsPath: NewPrefs());
        // The debug build still starts with 500 gold, and currentMaxLevel stays 0.
        Assert.Equal((500, 0), (P.gold, P.currentMaxLevel));
    }
}
