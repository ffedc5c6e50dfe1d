/*
 * Checks the daily reward and the daily missions within a run and across runs, by reusing one
 * prefs file between Host.Start and Host.Quit. Between runs, tests overwrite static dates and
 * counters on DailyRewardScript and PlayerData to stand for days away. Gold reads the player's
 * gold, and Dim reads the alpha of the daily reward button's image.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using VALRABEX.Plugins.DailyReward;
using Xunit;

public class DailyJobsTests
{
    static string Prefs() => Path.Combine(Path.GetTempPath(), "dj9-" + Path.GetRandomFileName());
    static int Gold => PlayerData.instance.gold;
    static float Dim => MenuController.instance.dailyRewardButton.GetComponent<Image>().color.a;

    [Fact]
    public void DailyRewardOpensByItselfAndPaysOncePerDay()
    {
        Host.Start(prefsPath: Prefs());
        var s = Host.Screen();
        Assert.Contains("DailyRewardScreen/Day1/Today/Mark: TODAY", s);
        Assert.Contains("Today/Amount: 50", s);
        Assert.DoesNotContain("[AddDay]", s);
        Assert.Equal(1f, Dim);
        // Host.Click returns null when the click succeeds. Claiming adds 50 to the starting 500,
        // moves the count to day 2 and dims the button to 0.6.
        Assert.Null(Host.Click("GetReward"));
        Assert.Equal(550, Gold);
        Assert.Equal(2, DailyRewardScript.rewardDaysCount);
        Assert.Equal(0.6f, Dim);
        s = Host.Screen();
        Assert.Contains("Day1/Claimed/Mark: CLAIMED", s);
        Assert.Contains("Day2/Today/Mark: TODAY", s);
        Assert.Contains("GetReward/Label: CLOSE", s);
        // The second press of the same button only closes the screen; the gold stays at 550.
        Host.Click("GetReward");
        Assert.Equal(550, Gold);
        Assert.Contains("[DailyMissions]", Host.Screen());
        Assert.Empty(Engine.Errors);
    }

    // A claim some days ago on a given reward day: offered amount, and the day after claiming it.
    [Theory]
    [InlineData(2, 7, 350, 1)] // one day missed keeps the count; after day 7 it wraps to day 1
    [InlineData(3, 4, 50, 2)]  // more than two days: starts again from day 1
    public void DailyRewardAfterDaysAway(int daysAgo, int day, int offered, int next)
    {
        var p = Prefs();
        Host.Start(prefsPath: p);
        Host.Click("GetReward");
        // Quit saves these overwritten values, so the next start sees a claim made daysAgo days
        // earlier on reward day `day`.
        DailyRewardScript.lastDailyReward = DateTime.Today.AddDays(-daysAgo);
        DailyRewardScript.rewardDaysCount = day;
        Host.Quit();
        Host.Start(prefsPath: p);
        // With 2 days away on day 7, the offer is 350 and the count wraps to 1. With 3 days away
        // on day 4, it restarts at day 1 with an offer of 50, and the count moves to 2.
        Assert.Contains("Today/Amount: " + offered, Host.Screen());
        Assert.Equal(1f, Dim);
        int g = Gold;
        Host.Click("GetReward");
        Assert.Equal(g + offered, Gold);
        Assert.Equal(next, DailyRewardScript.rewardDaysCount);
        Assert.Empty(Engine.Errors);
        // A claim three days late, with no check since the last claim: it starts again from day 1.
        DailyRewardScript.lastDailyReward = DateTime.Today.AddDays(-3);
        DailyRewardScript.isDailyRewardClaimed = false;
        DailyRewardScript.rewardDaysCount = day;
        // Applied directly, a claim three days late gives day 1, so the count ends at 2 whatever
        // `day` was.
        DailyRewardScript.instance.ApplyReward();
        Assert.Equal(2, DailyRewardScript.rewardDaysCount);
    }

    [Fact]
    public void DebugPanelAddsTimeResetsAndClears()
    {
        Host.Start(debugBuild: true, prefsPath: Prefs());
        Host.Click("GetReward");
        // One added hour is not enough, but an added day makes the reward ready. Claiming day 2
        // then adds 100, taking 550 to 650.
        Assert.Null(Host.Click("AddHour"));
        Assert.Contains("Status: Come back tomorrow", Host.Screen());
        Assert.Null(Host.Click("AddDay"));
        var s = Host.Screen();
        Assert.Contains("Status: Your reward is ready!", s);
        Assert.Contains("InforewardDaysCount: rewardDaysCount: 2", s);
        Assert.Contains("InfoMoney: Money 550", s);
        Host.Click("GetReward");
        Assert.Equal(650, Gold);
        // ClearPrefs clears the gold to 0, and ResetDaily returns the reward to day 1, ready to
        // claim.
        Assert.Null(Host.Click("ClearPrefs"));
        Assert.Null(Host.Click("ResetDaily"));
        s = Host.Screen();
        Assert.Contains("InfoMoney: Money 0", s);
        Assert.Contains("Today/Day: Day 1", s);
        Assert.Contains("Status: Your reward is ready!", s);
        Assert.Empty(Engine.Errors);
    }

    static void Play(string element)
    {
        Host.Click("GetReward"); // else the reward screen opens again at each menu load
        Host.Click("Back");
        Assert.Null(Host.Click("DailyMissions"));
        Assert.Null(Host.Click(element));
        // Waits for the mission's camera to arrive before the test acts.
        Host.Wait(10);
    }

    [Fact]
    public void DailyMissionWinPaysTheElementRewardAndLocksIt()
    {
        Host.Start(debugBuild: true, seed: 1, prefsPath: Prefs());
        Play("Daily1");
        Assert.Equal(1, PlayerData.instance.selectedLevel); // mission reward 150
        // CheatWin shows a reward of 100 rather than the mission's 150; back in the menu the gold
        // is 550 + 100 = 650.
        Assert.Null(Host.Click("CheatWin"));
        Host.Wait(3);
        Assert.Contains("Win/Reward: 100", Host.Screen());
        Assert.Null(Host.Click("Menu"));
        Host.Wait(5);
        Assert.Equal(650, Gold);
        Host.Click("DailyMissions");
        var s = Host.Screen();
        Assert.Contains("[Daily1] (off)", s);
        Assert.DoesNotContain("[Daily2] (off)", s);
        // The "button 0 = " key stores the mark for the first daily slot, and only that slot is
        // shown off.
        Assert.Equal(1, PlayerPrefs.GetInt("button 0 = "));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DailyMissionsKeepTheirPicksAndMarksThroughTheDayAndRenewNextDay()
    {
        var p = Prefs();
        Host.Start(seed: 1, prefsPath: p);
        var picks = PlayerData.instance.randomDailyMissions.ToArray();
        // Seed 1 picks missions 0, 2 and 3. A restart on the same day with seed 2 keeps them,
        // along with the mark set on slot 1.
        Assert.Equal(new[] { 0, 2, 3 }, picks);
        PlayerPrefs.SetInt("button 1 = ", 1);
        Host.Quit();
        Host.Start(seed: 2, prefsPath: p);
        Assert.Equal(picks, PlayerData.instance.randomDailyMissions);
        Host.Click("Back");
        Host.Click("DailyMissions");
        Assert.Contains("[Daily2] (off)", Host.Screen());
        // Moving the job date back a day makes the next start pick again with seed 2, giving 2, 0
        // and 4, and clears the marks.
        PlayerData.instance.timeDailyJob = DateTime.Today.AddDays(-1);
        Host.Quit();
        Host.Start(seed: 2, prefsPath: p);
        Assert.Equal(new[] { 2, 0, 4 }, PlayerData.instance.randomDailyMissions);
        Assert.Equal(0, PlayerPrefs.GetInt("button 1 = "));
    }

    [Fact]
    public void LastDailyWinThroughNextSaysAllDone()
    {
        Host.Start(debugBuild: true, seed: 1, prefsPath: Prefs());
        // With slots 0 and 1 already marked, winning the third and pressing Next reports that all
        // daily missions are done.
        PlayerPrefs.SetInt("button 0 = ", 1);
        PlayerPrefs.SetInt("button 1 = ", 1);
        Play("Daily3");
        Host.Click("CheatWin");
        Host.Wait(3);
        Assert.Null(Host.Click("Next"));
        Host.Wait(5);
        var s = Host.Screen();
        Assert.Contains("popup: All daily missions done", s);
        Assert.Contains("[Daily3] (off)", s);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LosingADailyMissionLeavesItOpen()
    {
        Host.Start(seed: 1, prefsPath: Prefs());
        Play("Daily1");
        Host.Click("ArmySoldier");
        // Reads the spawn zone's tap coordinates from the screen text and places a single soldier
        // there.
        var m = Regex.Match(Host.Screen(), @"tap SpawnZone: (\d+) (\d+)");
        Host.Tap(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
        Assert.Null(Host.Click("StartBattle"));
        Host.Wait(60);
        Assert.Contains("DEFEAT", Host.Screen());
        Assert.Contains("Lose/Reward: 0", Host.Screen());
        Assert.Null(Host.Click("Menu"));
        Host.Wait(5);
        Host.Click("DailyMissions");
        // The defeat pays 0, and slot 0 keeps a value of 0, so the mission stays open.
        Assert.DoesNotContain("[Daily1] (off)", Host.Screen());
        Assert.Equal(0, PlayerPrefs.GetInt("button 0 = "));
        Assert.Empty(Engine.Errors);
    }
}
