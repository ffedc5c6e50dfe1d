// Issue 6: the mission battle, the four mission kinds, the mission dialog and the rank-up popup,
// played through Host as a player does, and the rules they rest on.
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the game only through Host clicks, taps and waits. It then checks the screen
/// text and the PlayerData and GameController singletons, so Engine.Errors staying empty is part of
/// most checks.
/// </summary>
public class MissionJobsTests
{
    /// <summary>
    /// This is an expression-bodied property, so every use reads PlayerData.instance afresh rather
    /// than keeping the instance from the first access.
    /// </summary>
    static PlayerData P => PlayerData.instance;
    static GameController G => GameController.instance;
    /// <summary>
    /// Dead bots are left out, so counts and command checks see only units still in play. Team 0 is
    /// the player's side here and team 1 the enemy.
    /// </summary>
    static Bot[] Bots(int team) => Object.FindObjectsOfType<Bot>().Where(b => b.teamId == team && !b.isDead).ToArray();
    /// <summary>
    /// The country index comes from the first character of the bot's name, so a name starting with
    /// '2' gives '2' - '0' = 2. The slot within that country comes from idInCountry.
    /// </summary>
    static int Cost(Bot b) => P.countrys[b.name[0] - '0'].possibleVehicles[b.idInCountry].pointsCost;

    // Opens a mission from the menu with the given missions open and waits for the camera and the army menu.
    static string Open(int mission, int maxLevel = 5, bool debug = false, int exp = 0, int seed = 1)
    {
        // Each call gets its own random prefs file in the temp folder, so progress saved by one
        // test cannot reach another. The path is returned so a test can read what was saved.
        var prefs = Path.Combine(Path.GetTempPath(), "mj6-" + Path.GetRandomFileName());
        Host.Start(debug, seed, prefs);
        // These are set after the start and before any click, so the mission list the menu builds
        // already reflects them. With maxLevel 0 only the first mission is open.
        P.currentMaxLevel = maxLevel;
        P.AddExp(exp);
        // Missions are grouped three to a part, so mission index 4 goes through Part2 then
        // Mission5 (4 / 3 + 1 = 2). A null result from Click means the button was found and
        // clicked; a string is the refusal message.
        foreach (var b in new[] { "Back", "Play", "SideBlue", "Missions", "Part" + (mission / 3 + 1), "Mission" + (mission + 1) })
            Assert.Null(Host.Click(b));
        // Ten seconds of game time let the intro camera move finish and the army menu appear
        // before any unit is placed.
        Host.Wait(10);
        return prefs;
    }

    /// <summary>
    /// The xy list must hold pairs of coordinates. Taps are not checked here, so a tap outside the
    /// zone or on a taken spot simply places nothing.
    /// </summary>
    static void Place(string unit, params int[] xy)
    {
        Assert.Null(Host.Click("Army" + unit));
        for (int i = 0; i < xy.Length; i += 2) Host.Tap(xy[i], xy[i + 1]);
    }

    static void Army() { Place("Tank", 540, 360, 640, 360, 740, 360); }

    // Waits until the result shows (at most a minute of game time) and its reward has counted up.
    static string Result()
    {
        // The loop polls once per game second until either result screen is active. After 60 polls
        // it stops waiting anyway, so a battle that never ends fails the asserts that follow
        // instead of hanging.
        for (int i = 0; i < 60 && !G.gameMenu.menus[3].activeSelf && !G.gameMenu.menus[4].activeSelf; i++) Host.Wait(1);
        // One more second lets the reward counter finish counting up before the screen is read.
        Host.Wait(1);
        return Host.Screen();
    }

    static string Fight()
    {
        Assert.Null(Host.Click("StartBattle"));
        return Result();
    }

    [Fact]
    public void MissionWon_AddsRewardAndExpUnlocksTheNextAndSaves()
    {
        var prefs = Open(0, maxLevel: 0);
        Assert.Contains("GameUI/ChooseArmy/Points: 100 PTS", Host.Screen());
        Place("Tank", 540, 360, 740, 360);
        Place("Soldier", 640, 300);
        Assert.Null(Host.Click("StartBattle"));
        Assert.True(G.gameMenu.battleUIGO.activeSelf);
        // In a plain battle no bot has a command right after the start, unlike the holding sides
        // in the mission-kind test.
        Assert.All(Object.FindObjectsOfType<Bot>(), b => Assert.Equal(Commands.None, b.currentCommand));
        var s = Result();
        Assert.Contains("GameUI/Win/Reward: 100", s);
        Assert.Contains("GameUI/BattleUI/Health: 1", s);
        // Gold goes from 500 plus the reward of 100 to 600. Winning the only open mission raises
        // currentMaxLevel from 0 to 1.
        Assert.Equal((600, 150, 1, 1, 1), (P.gold, P.GetExp(), P.currentMaxLevel, P.countWins, P.countrys[2].winCount));
        // The prefs file holds tab-separated name, type and value lines, so the save is checked on
        // disk and not just in memory.
        Assert.Contains("currentMaxLevel\tint\t1", File.ReadAllText(prefs));
        Assert.Null(Host.Click("Next"));
        Host.Wait(10);
        // Next moves to mission index 1, whose budget is 120 points.
        Assert.Equal((1, 1), (P.selectedLevel, P.enemyCountry));
        Assert.Contains("GameUI/ChooseArmy/Points: 120 PTS", Host.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MissionLost_CountsALossAndGivesNothing()
    {
        Open(0, maxLevel: 0);
        Place("Tank", 540, 360);
        // RemoveAll clears the tank, so only a lone soldier fights and the battle is lost.
        Assert.Null(Host.Click("RemoveAll"));
        Place("Soldier", 640, 300);
        var s = Fight();
        Assert.Contains("GameUI/Lose/Reward: 0", s);
        Assert.Equal(0, G.gameMenu.allHealthSlider.value, 3);
        // On a loss gold stays at 500, exp at 0 and currentMaxLevel at 0; only the loss counter
        // moves.
        Assert.Equal((500, 0, 0, 1), (P.gold, P.GetExp(), P.currentMaxLevel, P.countLose));
        Assert.Empty(Engine.Errors);
    }

    // The enemy spends all of pointToBot that its cheapest available unit fits in, on available units only.
    [Theory]
    [InlineData(0)]
    [InlineData(4)]
    public void EnemyArmy_IsBoughtWithTheMissionsPointsFromItsUnits(int mission)
    {
        Open(mission);
        var level = G.missionController.currentlevel;
        var enemy = Bots(1);
        Assert.All(enemy, b => Assert.Contains(b.botName, level.availableUnits));
        // left is the unspent budget. It must be below the price of the cheapest unit allowed for
        // this mission, so the enemy could not have bought one more. For example, a budget of 100,
        // a cheapest unit of 20 and a spend of 90 leave 10, which lies within 0..19.
        int left = level.pointToBot - enemy.Sum(Cost);
        Assert.InRange(left, 0, P.countrys[P.enemyCountry].possibleVehicles.Where(v => level.availableUnits.Contains(v.prefab.GetComponent<Bot>().botName)).Min(v => v.pointsCost) - 1);
    }

    [Fact]
    public void Placing_TakesPointsOnlyForAffordableUnlockedUnitsOnFreeSpotsInTheZone()
    {
        Open(0, maxLevel: 0);
        // The plane is refused while only the first mission is open.
        Assert.NotNull(Host.Click("ArmyPlane"));
        Place("Tank", 540, 360);
        // A second tap on the taken spot and the two taps outside the zone place nothing, so one
        // tank remains.
        Host.Tap(540, 360);
        Host.Tap(1100, 360);
        Host.Tap(200, 600);
        Assert.Single(Bots(0));
        // One tank at 40 points leaves 100 - 40 = 60.
        Assert.Equal(60, G.gameMenu.chooseArmyMenu.pointsCount);
        var t = Bots(0)[0].transform.position;
        Assert.Equal(0, t.y, 2);
        Host.Tap(740, 360);
        // The second tank leaves 20, less than a tank costs, so the tank button is refused. The
        // tap that follows places nothing and the count stays at two.
        Assert.Equal(20, G.gameMenu.chooseArmyMenu.pointsCount);
        Assert.NotNull(Host.Click("ArmyTank"));
        Host.Tap(640, 300);
        Assert.Equal(2, Bots(0).Length);
        Assert.Null(Host.Click("RemoveAll"));
        Assert.Empty(Bots(0));
        // RemoveAll hands back every point spent.
        Assert.Contains("GameUI/ChooseArmy/Points: 100 PTS", Host.Screen());
        // The battle cannot start with no units placed.
        Assert.NotNull(Host.Click("StartBattle"));
        // In daily missions the plane is open once UpdateInfo has refreshed the menu.
        P.isDailyMissions = true;
        G.gameMenu.chooseArmyMenu.UpdateInfo();
        Assert.Null(Host.Click("ArmyPlane"));
    }

    // Assault: the enemy holds; Defense: the player holds. Once a holder is hit, every unit attacks.
    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 0)]
    public void MissionKinds_OneSideHoldsUntilHitThenAllAttack(int mission, int holder)
    {
        Open(mission);
        Army();
        Assert.Null(Host.Click("StartBattle"));
        // Right after the start only the holding side is ordered to stay; the other side has no
        // command.
        Assert.All(Bots(holder), b => Assert.Equal(Commands.Stay, b.currentCommand));
        Assert.All(Bots(1 - holder), b => Assert.Equal(Commands.None, b.currentCommand));
        var at = Bots(holder).Select(b => b.transform.position).ToArray();
        Host.Wait(1.5f);
        // After 1.5 seconds the holders must still stand exactly where they began.
        Assert.Equal(at, Bots(holder).Select(b => b.transform.position));
        // Frames are stepped one at a time, up to 600, until any holder has lost armor. After that
        // every live bot on both sides must be attacking.
        for (int i = 0; i < 600 && Bots(holder).All(b => b.curArmor == b.maxArmor); i++) Host.Frames(1);
        Assert.All(Bots(0).Concat(Bots(1)), b => Assert.Equal(Commands.Attack, b.currentCommand));
        Assert.Contains("VICTORY", Result());
        Assert.Empty(Engine.Errors);
    }

    // Only anti-aircraft guns aim at planes; the battle ends once they have shot the enemy's down.
    [Fact]
    public void AirFight_EndsAsTheAntiAircraftGunShootsThePlaneDown()
    {
        Open(4, seed: 2);
        Place("Plane", 540, 360);
        Place("AntiAircraft", 740, 360);
        Place("Tank", 640, 360);
        Place("Soldier", 640, 300);
        Assert.Contains("VICTORY", Fight());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnTheWay_SendsEachWaveInTurnAndIsWonAfterTheLast()
    {
        Open(3);
        var waves = G.missionController.currentlevel.botSpawnZoneForOnTheWay;
        // Before the start every enemy sits under the first wave's spawn transform.
        Assert.All(Bots(1), b => Assert.Equal(waves[0], b.transform.parent));
        Army();
        Place("Soldier", 600, 300);
        Assert.Null(Host.Click("StartBattle"));
        // Frames are stepped until the controller passes the first wave. At that point no result
        // may show yet, and the live enemies must be the fresh second wave with no orders.
        for (int i = 0; i < 1800 && G.missionController.indexSpawnZone == 0; i++) Host.Frames(1);
        Assert.False(G.gameMenu.menus[3].activeSelf);
        Assert.NotEmpty(Bots(1));
        Assert.All(Bots(1), b => Assert.Equal(waves[1], b.transform.parent));
        Assert.All(Bots(1), b => Assert.Equal(Commands.None, b.currentCommand));
        Assert.Contains("GameUI/Win/Reward: 200", Result());
        Assert.Equal(2, G.missionController.indexSpawnZone);
    }

    [Fact]
    public void Dialog_StepsOnClickClosesAfterTheLastLineAndSkipPlaysAdsOnAdMissions()
    {
        Open(0);
        Assert.Contains("RightText: Commander, the enemy is coming", Host.Screen());
        Assert.Null(Host.Click("Dialog"));
        Assert.Contains("RightText: Hold the line", Host.Screen());
        Assert.Null(Host.Click("Dialog"));
        // The third click fails because the dialog has closed after its last line.
        Assert.NotNull(Host.Click("Dialog"));
        // Skipping shows one ad in missions 0 and 2 and none in mission 1.
        Assert.Equal(1, Skip(0));
        Assert.Equal(1, Skip(2));
        Assert.Equal(0, Skip(1));
    }

    // Opens the mission, skips its dialog at once and returns the number of ads shown.
    static int Skip(int mission)
    {
        Host.Start(false, 1, null);
        P.currentMaxLevel = 5;
        // Click results go unchecked here; only the change in the ad count matters.
        foreach (var b in new[] { "Back", "Play", "SideBlue", "Missions", "Part1", "Mission" + (mission + 1) })
            Host.Click(b);
        Host.Wait(1);
        // An interstitial is marked ready and none is on screen, so whether one shows depends only
        // on the mission.
        HZInterstitialAd.Slot.available = true;
        HZInterstitialAd.Slot.showing = false;
        int shown = HZInterstitialAd.Slot.shown;
        Assert.Null(Host.Click("Skip"));
        // After Skip the dialog is gone, so clicking it returns a message.
        Assert.NotNull(Host.Click("Dialog"));
        Host.Wait(10);
        Assert.True(G.gameMenu.chooseArmyMenuGO.activeSelf);
        return HZInterstitialAd.Slot.shown - shown;
    }

    // Beyond the threshold (500 at level 1) the level rises and the new level's rank pops up after the
    // result; reaching it exactly does not.
    [Theory]
    [InlineData(450, 2, "popup: Master Sergeant | YOU REACHED NEW RANK")]
    [InlineData(350, 1, "popup: Patriot")]
    public void RankUp_ShowsTheNewLevelsRankAfterAWin(int exp, int level, string popup)
    {
        // A win gives 150 exp. Starting from 450 that makes 600, past the threshold, so the level
        // becomes 2. Starting from 350 it makes exactly 500, so the level stays at 1.
        Open(0, maxLevel: 0, exp: exp);
        Army();
        Assert.Contains(popup, Fight());
        Assert.Equal(level, P.GetPlayerLevel());
        if (level == 2) Assert.Equal("Rank2", PoppupController.instance.poppup.picture.sprite.name);
    }

    // Only a win of the last open mission unlocks one more; the last mission has no Next; a win of
    // mission index 2 asks for a rating.
    [Theory]
    [InlineData(1, 3, 3, true, 0)]
    [InlineData(2, 2, 3, true, 1)]
    [InlineData(5, 5, 5, false, 0)]
    public void Win_UnlocksOnlyFromTheLastOpenMission(int mission, int maxLevel, int after, bool next, int rate)
    {
        Open(mission, maxLevel);
        // The rating counter is read before the battle, so only requests made by this win are
        // counted.
        int asked = AppAdvisory.VSRATE.RateUsManager.AskedCount;
        Army();
        Assert.Contains("VICTORY", Fight());
        Assert.Equal(after, P.currentMaxLevel);
        // The last mission of the list shows no Next button.
        Assert.Equal(next, G.gameMenu.NextLevelButtonGO.activeSelf);
        Assert.Equal(rate, AppAdvisory.VSRATE.RateUsManager.AskedCount - asked);
    }

    [Fact]
    public void Buttons_PauseResumeLeaveRestartAndTheCheatOnlyInDebugBuilds()
    {
        Open(0);
        // CheatWin cannot be clicked outside a debug build.
        Assert.NotNull(Host.Click("CheatWin"));
        Army();
        Assert.Null(Host.Click("StartBattle"));
        Assert.Null(Host.Click("Pause"));
        // Pause stops game time, so the bots must not move over the next two seconds.
        Assert.Equal(0, Time.timeScale);
        var at = Bots(0).Select(b => b.transform.position).ToArray();
        Host.Wait(2);
        Assert.Equal(at, Bots(0).Select(b => b.transform.position));
        Assert.Null(Host.Click("Menu"));
        Assert.Contains("LEAVE THE BATTLE?", Host.Screen());
        // Answering No to the leave question resumes the game at full speed.
        Assert.Null(Host.Click("No"));
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Host.Click("Pause"));
        // Restart returns to the army menu with no player units, the full 100 points and time
        // running.
        Assert.Null(Host.Click("Restart"));
        Host.Wait(10);
        Assert.Empty(Bots(0));
        Assert.Contains("GameUI/ChooseArmy/Points: 100 PTS", Host.Screen());
        Assert.Equal(1, Time.timeScale);

        // A debug world is started: CheatWin ends the battle at once with a victory, and Menu
        // returns to the main menu scene.
        Open(0, debug: true);
        Assert.Null(Host.Click("CheatWin"));
        Assert.Contains("VICTORY", Result());
        Assert.Null(Host.Click("Menu"));
        Host.Wait(3);
        // A Unity object converts to bool as true only while it exists and has not been destroyed.
        Assert.True(MenuController.instance);
        Assert.False(P.isGameScene);
    }
}
