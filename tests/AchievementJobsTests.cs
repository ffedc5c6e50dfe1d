/*
 * Runs the game through Host by clicking named buttons and tapping screen points, then checks each
 * achievement kind after the play that should raise it: upgrades, mission wins, air strikes,
 * rank-ups, sandbox battles and claims. Every test calls Start, which boots a debug build with
 * seed 1 and a fresh temporary prefs file, so saved progress carries over only when Start is given
 * keep. Results are read from PlayerData's achievement list, from the popup line of the screen
 * dump and from the recorded sounds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Achievements: each kind counted from the play that raises its event, the popups, the list, claiming and the save.
public class AchievementJobsTests
{
    /// <summary>
    /// Static so that a second Start(keep: true) reuses the prefs file the first run wrote, which
    /// lets a test check what survives a restart.
    /// </summary>
    static string prefs;

    static void Start(bool keep = false)
    {
        // A random file name for each fresh start keeps one test's saved progress out of the next.
        if (!keep) prefs = Path.Combine(Path.GetTempPath(), "ach8-" + Path.GetRandomFileName());
        Host.Start(debugBuild: true, seed: 1, prefsPath: prefs);
        Host.Click("Back");
        // Discards the sounds recorded during start-up, so a later Host.Sounds() shows only what
        // the test itself caused.
        Host.Sounds();
    }

    /// <summary>
    /// Takes the first achievement of type T in the saved list; First throws if there is none,
    /// which fails the test.
    /// </summary>
    static Achievement A<T>() where T : Achievement => PlayerData.instance.achievementsData.achievements.OfType<T>().First();
    static bool Done<T>() where T : Achievement => A<T>().info.Completed;

    /// <summary>
    /// Walks the menus to mission n: missions 1 to 3 are under Part1 and the others under Part2, so
    /// Mission(6) clicks Part2 and then Mission6. Click returns null on success and a message
    /// otherwise, as with "no active button Claim" below. The wait gives the mission scene time to
    /// come up.
    /// </summary>
    static void Mission(int n)
    {
        foreach (var b in new[] { "Play", "SideBlue", "Missions", "Part" + (n < 4 ? 1 : 2), "Mission" + n }) Assert.Null(Host.Click(b));
        Host.Wait(10);
    }

    // Places one soldier, starts the battle and wins it with the debug build's cheat button.
    static void CheatWin(bool start = true)
    {
        if (start) { Host.Click("ArmySoldier"); Host.Tap(640, 300); Assert.Null(Host.Click("StartBattle")); }
        Assert.Null(Host.Click("CheatWin"));
        Host.Wait(2);
    }

    // Raises every upgrade of the Blue army's unit but one to 1, so buying that one completes Fully equipped.
    static void AllButOne(int unit, int param)
    {
        // countrys[2] is the Blue army. AllButOne(1, 0) leaves the tank's upgrade 0 at 0, which
        // BuyTankArmor then buys, and AllButOne(0, 1) does the same for the soldier's upgrade 1,
        // bought by BuySoldierDefence.
        var u = PlayerData.instance.countrys[2].possibleVehicles[unit].upgrades;
        for (int i = 0; i < u.Length; i++) u[i] = i == param ? 0 : 1;
    }

    /// <summary>
    /// The first screen line starting "popup: ", or null when no popup is open.
    /// </summary>
    static string Popup() => Host.Screen().Split('\n').FirstOrDefault(l => l.StartsWith("popup: "));

    // Each popup in turn, closed to show the next, then none.
    static void Popups(params string[] names)
    {
        foreach (var name in names)
        {
            // A popup line is the title, then " | " and the description, as in the exact line
            // checked in the first test.
            Assert.StartsWith("popup: " + name + " |", Popup());
            Assert.Null(Host.Click("PopupClose"));
        }
        Assert.Null(Popup());
    }

    [Fact]
    public void BuyingUpgradesCompletesTheUpgradeKindsAndSpendingAtItsTotal()
    {
        Start();
        foreach (var b in new[] { "Play", "SideBlue", "Upgrades", "BuySoldierDefence" }) Assert.Null(Host.Click(b));
        Assert.False(Done<AllLevelUpgradeAchievement>()); // the soldier's other upgrades are still at 0
        Assert.True(Done<MaxLevelUpgradeAchievement>());
        Assert.False(Done<CountOfSpendedMoneyAchievement>());
        // Only Top gear shows. Big spender is not done yet, and Fully equipped waits for the tank
        // purchase below.
        Assert.Equal("popup: Top gear | Upgrade a unit to the top level", Popup());
        AllButOne(1, 0);
        Assert.Null(Host.Click("BuyTankArmor"));
        Assert.True(Done<AllLevelUpgradeAchievement>());
        // The two purchases together spend 121 gold, which completes Big spender, and its reward
        // is left waiting to be claimed.
        Assert.Equal(121, PlayerData.instance.spendedGoldForAchievement);
        Assert.True(Done<CountOfSpendedMoneyAchievement>());
        // GiveRewardToPlayer stays true until the reward is claimed; the claim test shows it
        // turning false.
        Assert.True(A<CountOfSpendedMoneyAchievement>().info.GiveRewardToPlayer);
    }

    // Achievements completed together in the menu wait their turn: each shows, with its sound, when the one
    // before it is closed.
    [Fact]
    public void MenuPopupsCompletedTogetherShowOneAfterAnother()
    {
        Start();
        foreach (var b in new[] { "Play", "SideBlue", "Upgrades" }) Assert.Null(Host.Click(b));
        Host.Sounds();
        AllButOne(1, 0);
        Assert.Null(Host.Click("BuyTankArmor"));
        // Three achievements complete at once, but only one achievement sound plays now, ahead of
        // the purchase sound; the other popups wait their turn.
        Assert.Equal("sound Sfx: GetAchive\nsound Sfx: buyupgrade", Host.Sounds());
        Popups("Big spender", "Top gear", "Fully equipped");
    }

    [Fact]
    public void WinningTheFirstMissionCompletesItsWinKinds()
    {
        Start();
        Mission(1);
        CheatWin();
        // Winning mission 1 opens the next level, so currentMaxLevel goes from 0 to 1.
        Assert.Equal(1, PlayerData.instance.currentMaxLevel);
        Assert.True(Done<CompleteLastMissionOnMapAchievement>());
        Assert.True(Done<UnlockUnitAchievement>());
        Assert.True(Done<WinCountAtCountryAchievement>());
        Assert.True(Done<OnlyOneTypeOfUnits>());
        Assert.True(Done<CountOfEarnedMoneyAchievement>());
        // 80 of the mission's 100 points were left, and it is not the last mission.
        Assert.False(Done<WinWithMoreThan100PTS>());
        Assert.False(Done<AllWinAtCountryAchievement>());
        Assert.False(Done<WinCountAchievement>());
    }

    // Specialist counts every unit the player placed, whichever list holds it.
    [Fact]
    public void SpecialistCompletesOnlyForAOneKindArmy()
    {
        // Two runs: first an army of tanks only, then the same tanks with one soldier added.
        foreach (var mixed in new[] { false, true })
        {
            Start();
            Mission(1);
            Host.Click("ArmyTank");
            Host.Tap(540, 360);
            Host.Tap(740, 360);
            if (mixed) { Host.Click("ArmySoldier"); Host.Tap(640, 300); }
            Assert.Null(Host.Click("StartBattle"));
            CheatWin(false);
            // Specialist is done only in the run without the soldier.
            Assert.Equal(!mixed, Done<OnlyOneTypeOfUnits>());
        }
    }

    [Fact]
    public void WinningWithAHundredPointsLeftCompletesThrifty()
    {
        Start();
        Mission(1);
        CheatWin();
        Assert.Null(Host.Click("Next"));
        Host.Wait(10);
        CheatWin();
        // The second mission leaves all 100 points unspent, which completes Thrifty, where mission
        // 1's 80 did not.
        Assert.Equal(100, GameController.instance.savedMoney);
        Assert.True(Done<WinWithMoreThan100PTS>());
    }

    // Fired twice, each win signal still counts just the one win it came with, and no later one.
    [Fact]
    public void WinSignalsCountOnlyTheirOwnWinOnce()
    {
        Start();
        Mission(1);
        var a = new[] { A<OnlyOneTypeOfUnits>(), A<WinWithMoreThan100PTS>() };
        // Raising the required count to 5 keeps one count from completing the achievement, so
        // info.Value shows how many counts were taken.
        foreach (var x in a) typeof(Achievement).GetField("requireActionCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(x, 5);
        var gc = GameController.instance;
        // Each signal fires twice before any win is counted; the two wins added to the Blue army
        // below then still move each achievement only once.
        foreach (var signal in new[] { gc.OnlyOneTypeOfUnits, gc.OnlyOneTypeOfUnits, gc.WinWithSaved100PTS, gc.WinWithSaved100PTS }) signal();
        PlayerData.instance.countrys[2].winCount++;
        PlayerData.instance.countrys[2].winCount++;
        Assert.All(a, x => Assert.Equal(1, x.info.Value));
    }

    [Fact]
    public void WinningTheLastMissionCompletesTheCampaignButNotTheLastOpenMission()
    {
        Start();
        // With five missions won, Mission6, the last one, can be opened.
        PlayerData.instance.currentMaxLevel = 5;
        Mission(6);
        CheatWin();
        Assert.True(Done<AllWinAtCountryAchievement>());
        Assert.False(Done<CompleteLastMissionOnMapAchievement>());
        // Winning the last mission leaves currentMaxLevel at 5, and the achievement tied to the
        // last open mission stays undone.
        Assert.Equal(5, PlayerData.instance.currentMaxLevel);
    }

    [Fact]
    public void ReplayingAWonMissionIsNotTheLastOpenOne()
    {
        Start();
        Mission(1);
        CheatWin();
        // Clearing this achievement's saved data lets the replay show whether it would complete
        // again; it must not, because mission 1 is no longer the last open one.
        A<CompleteLastMissionOnMapAchievement>().info = new Achievement.AchievementSaveData();
        Assert.Null(Host.Click("Restart"));
        Host.Wait(10);
        CheatWin();
        Assert.False(Done<CompleteLastMissionOnMapAchievement>());
    }

    [Fact]
    public void AirStrikeMidBattleIsQueuedAndPopupsShowOneByOneAfterTheResult()
    {
        Start();
        Mission(1);
        Host.Click("ArmySoldier");
        Host.Tap(640, 300);
        Host.Click("StartBattle");
        Host.Wait(3);
        Assert.Null(Host.Click("AirStrike"));
        Host.Tap(640, 500);
        // The air strike completes its achievement and takes its cost at once, leaving 400 gold,
        // but no popup opens mid-battle: two popups wait in settingsForPopUps.
        Assert.True(Done<UseAirStrikeAchievement>());
        Assert.Equal(400, PlayerData.instance.gold);
        Assert.Null(Popup());
        Assert.Equal(2, GameController.instance.settingsForPopUps.Count);
        CheatWin(false);
        // After the result the queued popups come first, Air support before the others, each shown
        // only when the one before is closed, and the queue ends empty.
        Popups("Air support", "Big spender", "Patriot", "Specialist", "Trailblazer", "New recruits", "Treasurer");
        Assert.Empty(GameController.instance.settingsForPopUps);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RankUpFromABattleCompletesPromotedAfterTheRankPopup()
    {
        Start();
        // The extra experience puts the player close enough to the next rank that this battle's
        // reward reaches rank 2.
        PlayerData.instance.AddExp(400);
        Mission(1);
        Host.Click("ArmyTank");
        Host.Tap(540, 360);
        Host.Tap(740, 360);
        Host.Click("ArmySoldier");
        Host.Tap(640, 300);
        Host.Click("StartBattle");
        // No cheat here; the wait lets the battle run to its end.
        Host.Wait(40);
        Assert.Equal(2, PlayerData.instance.GetPlayerLevel());
        Assert.True(Done<PlayerLevelAchievement>());
        // The rank popup shows first, and Promoted only after it is closed.
        Assert.StartsWith("popup: Master Sergeant |", Popup());
        Host.Click("PopupClose");
        Assert.StartsWith("popup: Promoted |", Popup());
    }

    [Fact]
    public void SandboxCountsOnlyBattlesBetweenTwoCountries()
    {
        foreach (var other in new[] { false, true })
        {
            Start();
            Assert.Null(Host.Click("Sandbox"));
            Host.Wait(10);
            Host.Click("ArmyTank");
            Host.Tap(640, 337);
            Host.Click("StartBattle");
            Host.Wait(8);
            // In the second run the other army is picked from a different country. Only then does
            // SandBoxBattleCount[0] reach 1 and the sandbox achievement complete.
            if (other) Assert.Null(Host.Click("CountryNext"));
            Host.Click("ArmyTank");
            Host.Tap(640, 337);
            Assert.Null(Host.Click("StartBattle"));
            Assert.Equal(other ? 1 : 0, PlayerData.instance.countrys[2].SandBoxBattleCount[0]);
            Assert.Equal(other, Done<SandboxBattleCountCbyCAchievement>());
        }
    }

    [Fact]
    public void ClaimingPaysOnceReordersTheListAndSurvivesARestart()
    {
        Start();
        AllButOne(0, 1);
        // Buying the soldier's last upgrade completes Top gear and Fully equipped; the test then
        // closes the popup and opens the achievements list.
        foreach (var b in new[] { "Play", "SideBlue", "Upgrades", "BuySoldierDefence", "PopupClose", "Back", "Back", "Achievements" }) Assert.Null(Host.Click(b));
        Func<string[]> names = () => Host.Screen().Split('\n').Where(l => l.Contains("/Name: ")).Select(l => l.Split(": ")[1]).ToArray();
        // Completed achievements with an unclaimed reward sit at the top of the list.
        Assert.Equal(new[] { "Fully equipped", "Top gear", "Campaign won" }, names().Take(3));
        Assert.Contains("Count: 1/1\nMenuUI/Achievements/List/AchievementEntry(Clone)/Gold: 50\n[Claim]\nMenuUI/Achievements/List/AchievementEntry(Clone)/Progress: 1", Host.Screen());
        Assert.Null(Host.Click("Claim"));
        // Claiming adds the entry's 50 gold for 549 in all, and the menu's money text shows the
        // new amount at once.
        Assert.Equal(549, PlayerData.instance.gold);
        Assert.Equal("549", MenuController.instance.moneyTexts[0].text);
        Assert.False(A<AllLevelUpgradeAchievement>().info.GiveRewardToPlayer);
        // The claimed entry drops below the one still waiting to be claimed; the list keeps all 14
        // entries.
        Assert.Equal(new[] { "Top gear", "Fully equipped", "Campaign won" }, names().Take(3));
        Assert.Equal(14, GameObject.FindObjectsOfType<GUIAchievementEntry>().Length);

        // Restarts with the same prefs file: the claim and the unclaimed Top gear must have been
        // saved.
        Start(keep: true);
        Assert.Null(Host.Click("Achievements"));
        Assert.True(Done<AllLevelUpgradeAchievement>());
        Assert.False(A<AllLevelUpgradeAchievement>().info.GiveRewardToPlayer);
        Assert.True(A<MaxLevelUpgradeAchievement>().info.GiveRewardToPlayer);
        Assert.Null(Host.Click("Claim"));
        // Claimed gold counts as earned: 100 in all completes Treasurer, whose claim is the last.
        Assert.True(Done<CountOfEarnedMoneyAchievement>());
        Assert.Null(Host.Click("Claim"));
        // Two more claims of 50 each take the gold from 549 to 649, and no claim button is left.
        Assert.Equal(649, PlayerData.instance.gold);
        Assert.Equal("no active button Claim", Host.Click("Claim"));
    }

    [Fact]
    public void LeavingASceneLeavesNoHandlerOnItsDestroyedObjects()
    {
        Start();
        // Kept from the menu scene so that its handlers can be checked after that scene has been
        // left.
        var up = MenuController.instance.upgradesMenu;
        Mission(1);
        Assert.Null(up.OnMaxUpgradeLevel);
        Assert.Null(up.OnUpgradeCheckMinLevel);
        var gc = GameController.instance;
        CheatWin();
        Assert.Null(Host.Click("Menu"));
        Host.Wait(3);
        Assert.Null(gc.OnSanboxBattleStart);
        Assert.Null(gc.OnlyOneTypeOfUnits);
        Assert.Null(gc.WinWithSaved100PTS);
        Assert.Null(gc.gameMenu.OnAllBattlesWin);
        var handlers = PlayerData.instance.achievementsData.achievements
            .Select(a => (Delegate)typeof(Achievement).GetField("Completed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(a));
        // Casting Target to UnityEngine.Object and testing it as a bool fails for a null or
        // destroyed object, so every remaining handler must belong to a live object.
        Assert.All(handlers, h => Assert.True((UnityEngine.Object)h.Target));
        Assert.Null(PlayerData.instance.CompleteLastMissionAction);
        Assert.Null(PlayerData.instance.countrys[2].OnAddWinCount);
        Assert.Empty(Engine.Errors);
    }
}
