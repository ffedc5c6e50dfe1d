/*
 * Tests the ad, game-service, cross-promo banner, link, notification and in-app purchase paths,
 * each from a fresh world made by Begin. The results are checked through fake plug-in state such
 * as the ad slots, PlayGamesPlatform.Instance, Application.OpenedUrls and
 * LocalNotification.Scheduled. The banner tests run a small local HTTP server on a background
 * thread that records each requested path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GameServices;
using GooglePlayGames;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test and disposes it afterwards, so Dispose runs once
/// after each test.
/// </summary>
public class ServicesJobsTests : System.IDisposable
{
    // Every test ends with no logged error or exception, and leaves the default identifier to other tests.
    public void Dispose()
    {
        // The identifier is restored before the assert, so a failed error check still leaves the
        // default for the next test.
        Host.Identifier = Pkg;
        Assert.Empty(Engine.Errors);
    }

    const string Pkg = "com.zalteza.minibattle", Ach = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_1", Board = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";

    // A fresh world on a new prefs file; the plug-in state that outlives Engine.Reset is reset here.
    static void Begin(bool debug = false, string id = Pkg, string banner = null, string prefs = null)
    {
        // It is set before Host.Start, so the world being started sees this identifier.
        Host.Identifier = id;
        PlayGamesPlatform.Instance.Progress.Clear();
        PlayGamesPlatform.Instance.Scores.Clear();
        Application.OpenedUrls.Clear();
        HZInterstitialAd.Slot.showing = HZIncentivizedAd.Slot.showing = false;
        // The seed is always 1. Passing a prefs path lets a second Begin reload what the first
        // saved.
        Host.Start(debug, 1, prefs ?? Path.Combine(Path.GetTempPath(), "sj10-" + Path.GetRandomFileName()), banner);
    }

    static void Click(params string[] names)
    {
        foreach (var n in names) Assert.Null(Host.Click(n));
    }

    /// <summary>
    /// The screen must show a reward number, or the parse throws.
    /// </summary>
    static int Reward() => int.Parse(Regex.Match(Host.Screen(), @"Reward: (\d+)").Groups[1].Value);

    [Fact]
    public void Ads_EarnPaysFiftyAndX2PaysTheBattleRewardAgain()
    {
        Begin();
        int gold = PlayerData.instance.gold;
        Click("Back", "Earn");
        Assert.True(HZIncentivizedAd.Slot.showing);
        Host.Wait(1.5f);
        // The rewarded ad closes within 1.5 seconds and pays 50 gold.
        Assert.Equal(gold + 50, PlayerData.instance.gold);

        Click("Play", "SideBlue", "Missions", "Part1", "Mission1");
        Host.Wait(10);
        Click("ArmyTank"); Host.Tap(540, 360); Host.Tap(740, 360);
        Click("ArmySoldier"); Host.Tap(640, 300);
        Click("StartBattle");
        Host.Wait(40);
        int reward = Reward();
        gold = PlayerData.instance.gold;
        // X2 pays the shown reward once more; a reward of 100, for example, adds 100 gold and the
        // text then reads 200. The button then disappears.
        Click("X2");
        Host.Wait(2);
        Assert.Equal(gold + reward, PlayerData.instance.gold);
        Assert.Equal(2 * reward, Reward());
        Assert.DoesNotContain("[X2]", Host.Screen());
    }

    [Fact]
    public void Services_SignInThenSampleButtonsReachThePlatformAndTheBoard()
    {
        var p = PlayGamesPlatform.Instance;
        // These UI counters are not cleared by Begin, so they are read first and only the increase
        // is checked.
        int achUi = p.AchievementsUIShown, boardUi = p.LeaderboardUIShown;
        Begin();
        var m = GameServiceManager.Instance;
        Assert.True(m.IsAutheticated);
        Assert.NotNull(m.AchievementsController);
        Assert.NotNull(m.LeaderboardController);
        Click("Back", "GPProgress", "GPScore", "GPAchievements", "GPLeaderboard");
        Assert.Equal(2, p.Progress[Ach]);
        Assert.Equal(102, p.Scores[Board]);
        Assert.Equal((achUi + 1, boardUi + 1), (p.AchievementsUIShown, p.LeaderboardUIShown));
        ILeaderboard board = null;
        // The callback fires a frame or more later, hence the two stepped frames before reading
        // the board.
        m.LoadLeaderboard(LeaderboardNames.Main, 10, false, TimeScope.AllTime, (b, s) => board = b);
        Host.Frames(2);
        Assert.Equal(102, board.scores.Single().value);
    }

    [Fact]
    public void Banner_ShowsAnotherGameOnceAndOpensItsStorePage()
    {
        var paths = new List<string>();
        // The list names two games, this game's own package first and another second. {0} becomes
        // the server port.
        using var srv = Serve("http://127.0.0.1:{0}/a.png;" + Pkg + "\nhttp://127.0.0.1:{0}/b.png;com.other.game\n", paths, out var url);
        Begin(banner: url + "{0}/{1}.txt");
        var banner = Object.FindObjectOfType<CrossPromoBanner>();
        var canvas = banner.GetComponentInParent<Canvas>();
        // Each round sleeps 30 ms of real time so the server thread can answer, then advances 0.1
        // s of game time, for up to 300 rounds.
        for (int i = 0; i < 300 && !canvas.enabled; i++) { Thread.Sleep(30); Host.Wait(0.1f); }
        Assert.True(canvas.enabled);
        // Only the list and the other game's image were fetched, so the entry for this game's own
        // package was skipped without loading its image.
        Assert.Equal(new[] { "/zalteza/android.txt", "/b.png" }, paths);
        // The sprite is built from the served image, which is 4 pixels wide.
        Assert.Equal(4, banner.uiBannerImg.sprite.texture.width);
        Click("Banner");
        Assert.Equal("market://details?id=com.other.game", Application.OpenedUrls.Single());
        Assert.False(canvas.enabled);
        // Reloading the menu gives a banner whose delay is -1, which this test checks as the
        // already-shown state.
        Host.Load("menu");
        Assert.Equal(-1f, Object.FindObjectOfType<CrossPromoBanner>().delay);
    }

    [Fact]
    public void Links_OpenStorePagesPublisherSearchAndShares()
    {
        Begin();
        Click("Back", "RateUs", "FreeGames", "Facebook", "VK", "Privacy");
        var store = "https://play.google.com/store/apps/details?id=" + Pkg;
        // The URLs appear in the order the buttons were clicked. Both shares carry the store page
        // of this package.
        Assert.Equal(new[] { "market://details?id=" + Pkg, "market://search?q=pub:Copper+Kite",
            "http://m.facebook.com/sharer.php?u=" + store, "http://vkontakte.ru/share.php?url=" + store, "" }, Application.OpenedUrls);
    }

    [Fact]
    public void Notifications_ClearOldAndScheduleTheDailyReminder()
    {
        // The start runs once as a release world and once as a debug one, expecting a repeat of
        // 86400000 ms (24 hours) and 10000 ms respectively.
        foreach (var (debug, ms) in new[] { (false, 86400000L), (true, 10000L) })
        {
            // An old notification is scheduled first, so the single entry left proves the start
            // cleared it.
            LocalNotification.SendRepeatingNotification(7, 1, 1, "old", "old", default);
            Begin(debug);
            var n = Assert.Single(LocalNotification.Scheduled);
            Assert.Equal((1, ms, ms, "Your army is waiting", "Come back and lead your troops to victory"),
                (n.id, n.delay, n.repeatDelay, n.title, n.message));
        }
    }

    [Fact]
    public void InApp_ShopButtonsChangeNothingUnpaidAndPayWhenTheStorePays()
    {
        var prefs = Path.Combine(Path.GetTempPath(), "sj10-" + Path.GetRandomFileName());
        Begin(prefs: prefs);
        Click("Back", "Shop", "Gold5000", "RemoveAds");
        // With no paying store the buttons change nothing.
        Assert.Equal((500, true), (PlayerData.instance.gold, PlayerData.instance.isNeedAds));

        var unpaid = IAPButton.Store;
        // The hook approves every product id, and finally restores it even if a click fails.
        IAPButton.Store = id => true;
        try { Click("Gold5000", "RemoveAds"); }
        finally { IAPButton.Store = unpaid; }
        Assert.Contains("MenuUI/Shop/Gold: 5500", Host.Screen());
        // A second Begin on the same prefs file reloads the bought gold and the removed ads, so
        // the sandbox then shows no interstitial.
        Begin(prefs: prefs);
        Assert.Equal(5500, PlayerData.instance.gold);
        Assert.False(PlayerData.instance.isNeedAds);
        int shown = HZInterstitialAd.Slot.shown;
        Click("Back", "Sandbox");
        Host.Wait(1);
        Assert.Equal(shown, HZInterstitialAd.Slot.shown);
    }

    // Rules the jobs rest on.

    [Fact]
    public void Ads_DebugBuildShowsTheFakeCanvasAndClosingItPays()
    {
        Begin(debug: true);
        int gold = PlayerData.instance.gold, shown = HZIncentivizedAd.Slot.shown;
        Click("Back", "Earn");
        Assert.Contains("Ads/AdCanvas/FakeMessageText: Incentivized", Host.Screen());
        Click("CloseButton");
        Assert.Equal(gold + 50, PlayerData.instance.gold);
        // The fake canvas pays without counting a shown ad.
        Assert.Equal(shown, HZIncentivizedAd.Slot.shown);
        Assert.DoesNotContain("FakeMessageText", Host.Screen());
    }

    [Fact]
    public void Ads_InterstitialPausesTheSandboxUntilItCloses()
    {
        Begin();
        Click("Back", "Sandbox");
        for (int i = 0; i < 60 && !HZInterstitialAd.Slot.showing; i++) Host.Frames(1);
        Assert.True(HZInterstitialAd.Slot.showing);
        // Game time and sound stop while the ad is up and come back once it closes.
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Host.Wait(1.5f);
        Assert.False(HZInterstitialAd.Slot.showing);
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void Services_WithoutSignInReportsFailAndTheBoardIsNull()
    {
        // The flag outlives Begin, so finally resets it.
        PlayGamesPlatform.DenySignIn = true;
        try
        {
            Begin();
            var m = GameServiceManager.Instance;
            Assert.False(m.IsAutheticated);
            Assert.Null(m.LeaderboardController);
            bool? ok = null;
            m.ReportScore(LeaderboardNames.Main, 5, r => ok = r);
            // With no sign-in the report fails at once, without waiting any frames.
            Assert.False(ok);
            var got = "none";
            m.LoadLeaderboard(LeaderboardNames.Main, 10, false, TimeScope.AllTime, (b, s) => got = b == null && s == null ? "nulls" : "board");
            Assert.Equal("nulls", got);
            Click("Back", "GPScore");
            Assert.Empty(PlayGamesPlatform.Instance.Scores);
        }
        finally { PlayGamesPlatform.DenySignIn = false; }
    }

    [Fact]
    public void FakeService_RanksTheReportedScoreAmongTwentyUsers()
    {
        Begin();
        var f = new FakeService();
        f.Auth(r => Assert.True(r));
        var m = GameServiceManager.Instance;
        bool ok = false;
        m.StartCoroutine(f.ReportScore(LeaderboardNames.Main, 15, r => ok = r));
        // The fake service answers through coroutines after a delay, hence each 2.5-second wait.
        Host.Wait(2.5f);
        Assert.True(ok);
        ILeaderboard board = null;
        IScore me = null;
        m.StartCoroutine(f.LoadLeaderboard(LeaderboardNames.Main, 10, false, TimeScope.AllTime, (b, s) => (board, me) = (b, s)));
        Host.Wait(2.5f);
        Assert.Equal(21, board.scores.Length);
        // The board holds the twenty users plus the reported score, 21 in all, and the score of 15
        // ranks seventh.
        Assert.Equal((15L, 7), (me.value, me.rank));
    }

    [Fact]
    public void Links_UnknownCompanySearchesNoPublisherKnownPrivacyPrefixOpensAndOneDotIsTakenWhole()
    {
        Begin(id: "com.gamema.war");
        Click("Back", "FreeGames", "Privacy");
        // For this identifier the publisher search carries no name, while the privacy link still
        // opens.
        Assert.Equal(new[] { "market://search?q=pub:", "http://publisher-a.example/privacy/" }, Application.OpenedUrls);
        Begin(id: "com.zalteza");
        // An identifier with a single dot is taken whole and still finds the same publisher as
        // Pkg.
        Click("Back", "FreeGames");
        Assert.Equal("market://search?q=pub:Copper+Kite", Assert.Single(Application.OpenedUrls));
    }

    [Fact]
    public void Banner_EmptyAnswerShowsNothing()
    {
        var paths = new List<string>();
        using var srv = Serve("", paths, out var url);
        Begin(banner: url + "{0}/{1}.txt");
        for (int i = 0; i < 300 && paths.Count == 0; i++) { Thread.Sleep(30); Host.Wait(0.1f); }
        // Extra frames give any late answer time to arrive before the canvas is checked.
        for (int i = 0; i < 20; i++) { Thread.Sleep(20); Host.Frames(1); }
        Assert.Single(paths);
        Assert.False(Object.FindObjectOfType<CrossPromoBanner>().GetComponentInParent<Canvas>().enabled);
    }

    // Serves the list ({0} = port) at any .txt path and a 4x2 PNG header at any .png path, on 127.0.0.1, for at most 8 requests.
    static HttpListener Serve(string list, List<string> paths, out string url)
    {
        // Port 0 lets the system choose a free port, which is read and released for the
        // HttpListener to use.
        var t = new TcpListener(IPAddress.Loopback, 0);
        t.Start();
        int port = ((IPEndPoint)t.LocalEndpoint).Port;
        t.Stop();
        url = $"http://127.0.0.1:{port}/";
        var h = new HttpListener();
        h.Prefixes.Add(url);
        h.Start();
        byte[] png = { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 4, 0, 0, 0, 2 };
        new Thread(() =>
        {
            // At most 8 requests are answered. GetContext throws once the test's using block
            // disposes the listener, which ends the thread.
            for (int i = 0; i < 8; i++)
            {
                HttpListenerContext c;
                try { c = h.GetContext(); } catch { return; }
                var path = c.Request.Url.AbsolutePath;
                // The lock is needed because the test thread reads the same list.
                lock (paths) paths.Add(path);
                // The list is formatted with the port, so its image links point back at this
                // server.
                var body = path.EndsWith(".png") ? png : Encoding.UTF8.GetBytes(string.Format(list, port));
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return h;
    }
}
