using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SandboxAirStrikeTests
{
    static PlayerData P => PlayerData.instance;
    static GameController G => GameController.instance;

    static void StartSandbox(int seed)
    {
        Host.Start(seed: seed, prefsPath: Path.Combine(Path.GetTempPath(), "sb7-" + Path.GetRandomFileName()));
        Host.Click("Back");
        Host.Click("Sandbox");
        Host.Wait(2);
    }

    // Places one unit of each name in the open zone, then starts (side 1: the camera moves to side 2's zone).
    static void Side(params string[] units)
    {
        for (int i = 0; i < units.Length; i++)
        {
            Host.Click("Army" + units[i]);
            Host.Tap(580 + 60 * i, 337);
        }
        Host.Click("StartBattle");
        Host.Wait(7);
    }

    static int[] Counts() => P.countrys.SelectMany(c => c.SandBoxBattleCount).ToArray();

    // Seed 3: the winner's last tank also falls to a shell already fired; the end must still come once (exp 100).
    [Fact]
    public void SandboxBattleIsPlayedSideBySideAndCounted()
    {
        HZInterstitialAd.Slot.showing = false;
        int ads = HZInterstitialAd.Slot.shown, raised = -1;
        StartSandbox(3);
        G.OnSanboxBattleStart += n => raised = n;
        Assert.Equal(ads + 1, HZInterstitialAd.Slot.shown);
        Assert.Equal(1, G.locationController.selectedLocationId);
        var s = Host.Screen();
        Assert.Contains("Points: 2000 PTS", s);
        Assert.Contains("Country: Blue Army", s);
        Side("Tank", "Tank");
        Assert.Equal(2000, G.gameMenu.chooseArmyMenu.pointsCount);
        Assert.True(G.locationController.locations[1].battleFields[0].sandboxSpawnZoneGOs[1].activeSelf);
        Host.Click("CountryNext");
        Assert.Contains("Country: Red Army", Host.Screen());
        Side("Tank", "Tank");
        Assert.Equal(1, raised);
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 1, 0, 0 }, Counts());
        Assert.Equal(1, PlayerPrefs.GetInt("countrys0SandBoxBattleCount2"));
        Assert.Equal(new[] { 2, 0 }, G.botController.teamsInfos.SelectMany(t => t.botsTanks.Select(b => b.name[0] - '0')).Distinct());
        Host.Wait(40);
        Assert.Matches("SIDE [12] WIN!", G.gameMenu.winSideText.text);
        Assert.Equal((600, 100), (P.gold, P.GetExp()));
        Assert.Contains("Next/Label: NEW BATTLE", Host.Screen());
        Host.Click("Next");
        Host.Wait(3);
        Assert.Equal(GameType.Sandbox, P.gameType);
        Assert.Equal((0, 2000), (G.curSandboxPoint, G.gameMenu.chooseArmyMenu.pointsCount));
        Assert.Empty(Engine.Errors);
    }

    // Counted only when each side is one country and the two differ: a mixed side, or the same country twice, is not.
    [Fact]
    public void MixedOrSameCountrySandboxBattlesAreNotCounted()
    {
        StartSandbox(2);
        Host.Click("ArmyTank");
        Host.Tap(700, 337);
        Host.Click("CountryPrev");
        Side("Soldier", "Artillery");
        Assert.Single(G.botController.teamsInfos[0].botsArts);
        Side("Tank");
        Assert.Equal(new int[9], Counts());
        StartSandbox(3);
        Side("Tank");
        Side("Tank");
        Assert.Equal(new int[9], Counts());
    }

    // NEW BATTLE raises selectedLevel; a sandbox win past the last mission must still pay the sandbox reward.
    [Fact]
    public void SandboxRewardDoesNotDependOnTheMissionIndex()
    {
        StartSandbox(1);
        P.selectedLevel = P.rewardForLevel.Length - 1;
        for (int i = 1; i <= 2; i++)
        {
            Side("Tank", "Tank");
            Host.Click("CountryNext");
            Side("Tank");
            Host.Wait(40);
            Assert.Equal(500 + 100 * i, P.gold);
            Host.Click("PopupClose");
            Host.Click("Next");
            Host.Wait(3);
        }
        Assert.Empty(Engine.Errors);
    }

    // Mission 1 with the player's army placed and started.
    static void Mission(int gold = 500, bool start = true)
    {
        Host.Start(seed: 1, prefsPath: Path.Combine(Path.GetTempPath(), "as7-" + Path.GetRandomFileName()));
        P.AddMoney(gold - 500);
        foreach (var b in new[] { "Back", "Play", "SideBlue", "Missions", "Part1", "Mission1" }) Host.Click(b);
        Host.Wait(10);
        Host.Click("ArmyTank");
        Host.Tap(540, 360);
        Host.Tap(740, 360);
        if (start) Host.Click("StartBattle");
    }

    static Bot[] Enemies => G.botController.teamsInfos[1].botsSolders.ToArray();

    static void TapAt(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        Host.Tap(p.x, p.y);
    }

    [Fact]
    public void AirStrikeHitsTheBotsUnderTheTap()
    {
        Mission();
        Assert.Contains("[AirStrike] (off)", Host.Screen());
        Host.Wait(3);
        Assert.True(G.isStartShooting);
        int raised = 0;
        P.AirStrikeAction += () => raised++;
        Host.Sounds();
        var at = Enemies[0].transform.position;
        var hit = Enemies.ToLookup(b => Vector3.Distance(b.transform.position, at) < 7);
        Assert.Null(Host.Click("AirStrike"));
        TapAt(at);
        Assert.Equal((400, 1), (P.gold, raised));
        var s = Host.Screen();
        Assert.Contains("[AirStrike] (off)", s);
        Assert.Contains("GameUI/Hud/Gold: 400", s);
        Assert.Contains("AirStrikeLaunch", Host.Sounds());
        Host.Wait(1);
        Assert.All(hit[true], b => Assert.True(b.curArmor < 0));
        Assert.All(hit[false], b => Assert.Equal(54, b.curArmor));
        Assert.Contains("AirStrikeBoom", Host.Sounds());
        Assert.Empty(Engine.Errors);
    }

    static void Put(Bot b, float x, float z) => b.transform.position = new Vector3(x, 0, z);
    static float Lost(Bot b) => (float)System.Math.Round((b.maxArmor - b.curArmor) / (1 - b.defence), 3);

    static Transform Shot(AttackType type, float x, float damage)
    {
        var go = new GameObject("Shot");
        go.SetActive(false);
        var b = go.AddComponent<Bullet>();
        (b.attackType, b.damage, b.explosions) = (type, damage, new GameObject[0]);
        go.transform.position = new Vector3(x, 0.5f, 0);
        go.SetActive(true);
        return go.transform;
    }

    // Before the battle, shots of the player's team along +z, each with its own damage, less the target's defence.
    // Straight: the nearer enemy, though the farther one's collider comes first. Cone: the enemy ahead, though its
    // last ray meets a teammate, and it flies on its aim. Sphere: its aim meets no bot, so the enemy at the origin
    // is spared. The air strike spares the player's own unit beside the enemy.
    [Fact]
    public void ShotsAndTheAirStrikeHitOnlyTheEnemiesTheyAimAt()
    {
        Mission(start: false);
        var e = Object.FindObjectsOfType<Bot>().Where(b => b.teamId == 1).ToArray();
        var own = G.botController.teamsInfos[0].botsTanks;
        Put(e[0], 500, 20);
        Put(e[1], 500, 10);
        Shot(AttackType.Straight, 500, 1);
        Put(e[0], 600, 10);
        Put(own[0], 597.5f, 10);
        Put(e[1], 0, 0);
        var cone = Shot(AttackType.Cone, 600, 2);
        Shot(AttackType.Sphere, 20, 4);
        Put(e[1], 800, 1.5f);
        Put(own[1], 800, -1.5f);
        var strike = Engine.AllObjects.First(g => g.name == "AirStrikeBomb");
        strike.transform.position = new Vector3(800, 30, -1.5f);
        strike.SetActive(true);
        Host.Frames(1);
        Assert.Equal(600, cone.position.x, 3);
        Host.Wait(1);
        Assert.Equal(new[] { 2f, 61f, 0f, 0f }, new[] { e[0], e[1], own[0], own[1] }.Select(Lost));
        Assert.Empty(Engine.Errors);
    }

    // The cooldown counts down on the button (slower once the battle is won), then it comes back unselected; a second click deselects.
    [Fact]
    public void AirStrikeCooldownThenSelectToggles()
    {
        Mission();
        Host.Wait(3);
        Host.Click("AirStrike");
        Host.Tap(100, 100);
        Host.Wait(1);
        Assert.Contains("CooldownText: 8", Host.Screen());
        Assert.Equal("no active button AirStrike", Host.Click("AirStrike"));
        Host.Wait(20);
        var btn = Object.FindObjectOfType<BoosterBtn>();
        Assert.False(btn.IsSelected);
        Assert.Null(Host.Click("AirStrike"));
        Assert.True(btn.IsSelected);
        Host.Click("AirStrike");
        int gold = P.gold;
        Host.Tap(640, 360);
        Assert.Equal((gold, false), (P.gold, btn.IsInCD));
    }

    [Fact]
    public void AirStrikeWithTooLittleGoldOpensTheShopPopup()
    {
        Mission(99);
        Host.Wait(3);
        Host.Click("AirStrike");
        Host.Tap(640, 500);
        Assert.Contains("popup: Not enough gold", Host.Screen());
        Assert.Equal(99, P.gold);
        Assert.False(Object.FindObjectOfType<AirStrikeBooster>().airStrike.gameObject.activeSelf);
    }

    static void F(object o, string f, object v) => o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, v);

    [Fact]
    public void SelectingAnotherBoosterDeselectsTheFirst()
    {
        Mission();
        Host.Wait(3);
        var first = Object.FindObjectOfType<BoosterBtn>();
        var go = new GameObject("Second");
        go.SetActive(false);
        var second = go.AddComponent<BoosterBtn>();
        F(second, "booster", go.AddComponent<AirStrikeBooster>());
        F(second, "boosterBtn", go.AddComponent<Button>());
        F(second, "cdImg", go.AddComponent<Image>());
        F(go.AddComponent<BoosterPanel>(), "boosterBtns", new List<BoosterBtn> { first, second });
        go.SetActive(true);
        Host.Click("AirStrike");
        Assert.True(first.IsSelected);
        Host.Click("Second");
        Assert.True(second.IsSelected);
        Assert.False(first.IsSelected);
    }
}
