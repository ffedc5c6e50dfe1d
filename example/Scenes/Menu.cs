// The "menu" and "loading" scenes as Unity's scene files would hold them, with the objects kept across scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using VALRABEX.Plugins.DailyReward;
using VALRABEX.Utilites;
using static Kit;

static partial class Scenes
{
    public static void Loading()
    {
        var g = Ui("Loading", null);
        Txt(g.transform, "Title", "LOADING...");
        g.Add<Loading>().loadingSlider = Sld(g.transform, "Progress");
    }

    // PlayerData, AudioManager, the ad shower and localization: made by the first menu load, kept after.
    static void Persistent()
    {
        Data.Player();
        var g = Go("AudioManager");
        var t = g.transform;
        var am = g.Add<AudioManager>();
        am.backgroundAudioSource = Src(t, "Music", null, true);
        am.otherAudioSource = Src(t, "Sfx");
        am.backgroundClips = new[] { Clip("MenuMusic"), Clip("GameMusic") };
        am.clips = new[] { "SoldierDeath", "tap", "GetAchive", "buyupgrade", "win", "TankExplosion", "fail", "Spawn" }.Select(Clip).ToArray();
        am.attackSounds = Enum.GetNames(typeof(TypeForSound)).Select(n => Clip("Shot" + n)).ToArray();
        float[] dist = { 30, 80, 1e6f }, vol = { 1f, 0.6f, 0.3f };
        am.distancedAudios = Arr(3, i => new DistancedAudioSource { audioSource = Src(t, new[] { "Near", "Mid", "Far" }[i]), distance = dist[i], volume = vol[i] });
        am.vehicleAuidoSources = new[] { "TankEngine", "PlaneEngine" }.Select(n => new VehicleEngineAudioSource { audioSource = Src(t, n, n, true), maxVolume = 1 }).ToArray();
        am.sirena = Src(t, "Siren", "Siren");
        am.screamSource = Src(t, "Screams");
        am.listOfScreams = new List<AudioClip> { Clip("Scream1"), Clip("Scream2") };
        am.volumeForScreams = am.volumeForHumanSteps = 0.5f;
        am.volumeForVehicleSteps = am.volumeForAirStrike = 1f;
        am.airStrikeSource = Src(t, "AirStrike", "AirStrikeBoom");
        am.airStrikeLaunchSource = Src(t, "AirStrikeLaunch", "AirStrikeLaunch");
        var music = g.Add<AdditiveMusic>();
        music.volume = 0.5f;
        music.additiveElements = new[] { TypeOfMap.testLocation, TypeOfMap.BackYard }
            .Select(m => new AdditiveElement { music = Src(t, "Ambient" + m, "Ambient" + m, true), typeOfMap = m }).ToList();

        var ads = Go("Ads");
        ads.Add<MIBEVO_Show>();
        var canvas = Ui("AdCanvas", ads.transform).transform;
        Txt(canvas, "FakeMessageText");
        Btn(canvas, "CloseButton");
        Go("Localization").Add<LocalizationService>();
    }

    public static void Menu()
    {
        Go("EventSystem").Add<EventSystem>();
        if (!PlayerData.instance) Persistent();
        Go("Main Camera", null, true, 0, 1, -10).Add<Camera>().tag = "MainCamera";

        var ui = Ui("MenuUI", null).transform;
        var mc = ui.gameObject.Add<MenuController>();
        var m = Arr(14, i => Ui(new[] { "ChooseSide", "ChooseEnemyOrUpgrades", "BattleMap", "Upgrades", "SelectLevel", "MainMenu",
            "Achievements", "Profile", "Ranks", "MissionParts", "RewardSpin", "DailyRewardScreen", "DailyMissions", "Shop" }[i], ui, i == 5));
        var mt = m.Select(g => g.transform).ToArray();
        mc.menus = m;
        mc.rewardSpinGO = m[10];
        mc.moneyTexts = new[] { 5, 3, 13 }.Select(i => Txt(mt[i], "Gold")).ToArray();
        for (int i = 0; i < 14; i++)
            if (i != 5 && i != 10)
                Btn(mt[i], "Back", i == 8 ? mc.ShowProfileMenu : i >= 2 && i <= 4 ? mc.ShowChooseEnemyORUpgradeMenu : mc.ShowMainMenu)
                    .gameObject.Add<TapSound>();

        // 5: main menu
        var links = Go("Links");
        var url = links.Add<URLButton>();
        var social = links.Add<GMSocialButtons>();
        var services = Go("Services").Add<SampleServicesBehavior>();
        var main = mt[5];
        var bg = main.gameObject.Add<SetRandomImages>();
        bg.targetImages = new[] { Img(main, "Background") };
        bg.possibleSprites = Arr(3, i => Spr("Background" + i));
        Btn(main, "Play", () => m[5].SetActive(false), () => m[0].SetActive(true)).gameObject.Add<ButtonScaler>();
        Btn(main, "Sandbox", mc.LoadSandBox);
        Btn(main, "Achievements", mc.ShowAchievementsMenu);
        Btn(main, "Profile", mc.ShowProfileMenu);
        mc.dailyRewardButton = Btn(main, "DailyReward", mc.OpenScreenDailyReward);
        Btn(main, "DailyMissions", mc.OpenSelectJobMissions);
        Btn(main, "Shop", mc.OpenInAppWindow);
        mc.earnButtonGOs = new[] { Btn(main, "Earn", mc.OnEarnButtonClick).gameObject };
        mc.earnButtonGOs[0].Add<CanvasGroup>();
        mc.earnButtonGOs[0].Add<Blinding>();
        Btn(main, "RateUs", url.RateUs);
        Btn(main, "FreeGames", url.FreeGamesBtn);
        social.privacyButton = Btn(main, "Privacy");
        social.facebookButton = Btn(main, "Facebook");
        social.vkButton = Btn(main, "VK");
        Btn(main, "GPAchievements", services.ShowAchievements);
        Btn(main, "GPLeaderboard", services.ShowLeaderboards);
        Btn(main, "GPProgress", services.ReportProgressAchievements);
        Btn(main, "GPScore", services.ReportScore);

        // 0: choose side; 1: choose enemy or upgrades; 2: battle map; 9: mission parts
        var sides = mt[0].gameObject.Add<ChooseSideMenu>();
        sides.elements = Arr(3, i =>
        {
            var b = Btn(mt[0], "Side" + Data.Countries[i]);
            var e = b.gameObject.Add<ChooseSideUIElement>();
            e.selectButton = b;
            e.avatarImage = Img(b.transform, "Flag", Spr("Flag" + Data.Countries[i]));
            e.nameText = Txt(b.transform, "Name");
            return e;
        });
        Btn(mt[1], "Missions", mc.ShowSelectPartOfCompaign);
        Btn(mt[1], "Map", mc.ShowBattleMapMenu);
        Btn(mt[1], "Upgrades", mc.ShowUpgradesMenu);
        for (int i = 0; i < 2; i++)
        {
            var b = Btn(mt[2], "Map" + (i + 1));
            var e = b.gameObject.Add<BattleMapUIElement>();
            e.id = i;
            e.selectButton = b;
            var p = Btn(mt[9], "Part" + (i + 1)).gameObject.Add<SelectPartOfMissions>();
            p.minMissionIndex = i * 3;
            p.maxMissionIndex = i * 3 + 3;
        }

        // 3: upgrades
        var up = mc.upgradesMenu = mt[3].gameObject.Add<UpgradesMenu>();
        up.elements = Arr(5, u =>
        {
            var e = Ui("Unit" + (BotName)u, mt[3]).Add<UpgradesUIElement>();
            var et = e.transform;
            e.nameText = Txt(et, "Name");
            e.avatarImage = Img(et, "Avatar");
            e.lockImage = Ui("Lock", et);
            e.lockInfoText = Txt(e.lockImage.transform, "Text");
            e.upgradeParamElements = Arr(5, p =>
            {
                var name = Data.Upgrades[p];
                var pe = Ui(name, et).Add<UpgradesParamUIElement>();
                var pt = pe.transform;
                pe.paramNameText = Txt(pt, "Name");
                pe.curValueParamText = Txt(pt, "Value");
                pe.incrementValueParamText = Txt(pt, "Increment");
                pe.upgradeCostText = Txt(pt, "Price");
                pe.buyUpgradeButton = Btn(pt, "Buy" + (BotName)u + name);
                return pe;
            });
            return e;
        });

        // 4: missions
        var sl = mc.selectLevelMenu = mt[4].gameObject.Add<SelectLevelMenu>();
        sl.BattleMapImage = Img(mt[4], "Map");
        sl.BattleMapText = Txt(mt[4], "MapName");
        sl.LocationSprite = Data.Missions.Select(x => Spr("Location" + x.loc)).ToArray();
        var content = Ui("Content", mt[4]);
        Set(sl, "content", content.Add<GridLayoutGroup>());
        sl.elements = Arr(Data.Missions.Length, i =>
        {
            var b = Btn(content.transform, "Mission" + (i + 1));
            var e = b.gameObject.Add<SelectLevelUIElement>();
            e.selectButton = b;
            e.lockGO = Img(b.transform, "Lock").gameObject;
            e.idText = Txt(b.transform, "Id");
            e.idTextGO = e.idText.gameObject;
            e.nameText = Txt(b.transform, "Name");
            e.nameTextGO = e.nameText.gameObject;
            e.locImage = Img(b.transform, "Location");
            return e;
        });
        sl.lvlClosedPopup = Ui("LockedPopup", mt[4], false);
        Txt(sl.lvlClosedPopup.transform, "Text", "MISSION IS LOCKED");
        Btn(sl.lvlClosedPopup.transform, "LockedOk", () => sl.lvlClosedPopup.SetActive(false));

        // 6: achievements, with the entry prefab
        var am = mc.achievementMenu = mt[6].gameObject.Add<GUIAchievementsMenu>();
        am.achievementsContainer = Ui("List", mt[6]).transform;
        am.achievementEntryPrefab = AchievementEntry();

        // 7: profile; 8: ranks
        var pm = mt[7].gameObject.Add<ProfileMenu>();
        var pt7 = mt[7];
        pm.rankSever = Txt(pt7, "Rank");
        pm.rankImage = Img(pt7, "RankImage");
        pm.sideSever = Txt(pt7, "Side");
        pm.favoriteCountryImage = Img(pt7, "FavoriteCountry");
        pm.winCountText = Txt(pt7, "Wins");
        pm.loseCountText = Txt(pt7, "Losses");
        pm.earnMoneyText = Txt(pt7, "Earned");
        pm.spendMoneyText = Txt(pt7, "Spent");
        pm.toNextRankText = Txt(pt7, "ToNextRank");
        pm.expText = Txt(pt7, "Exp");
        pm.expSlider = Sld(pt7, "ExpSlider");
        pm.ranksSprite = Arr(15, i => Spr("Rank" + (i + 1)));
        Btn(pt7, "Ranks", mc.ShowAllRunksMenu);
        var rc = mt[8].gameObject.Add<RanksConroller>();
        rc.colorForTitle = Color.yellow;
        var ranks = Ui("Content", mt[8]);
        ranks.Add<GridLayoutGroup>();
        ranks.Add<FitContentInScrollView>();
        rc.rankTitle = Arr(15, i =>
        {
            var r = Ui("Rank" + (i + 1), ranks.transform).Add<RankTitle>();
            r.avatar = Img(r.transform, "Avatar");
            r.name = Txt(r.transform, "Name");
            r.expToUp = Txt(r.transform, "Exp");
            return r;
        });

        // 11: daily reward with its debug panel
        var dr = mc.dailyReward = Go("DailyReward", ui).Add<DailyRewardScript>();
        dr.screen_Daily = m[11];
        dr.RewardsList = Enumerable.Range(1, 7).Select(i => new RewardForDay("Day " + i, i * 50)).ToList();
        var sdr = m[11].Add<ScreenDailyReward>();
        sdr.rewardSprite = Spr("Coins");
        sdr.cells = Arr(7, i =>
        {
            var c = Ui("Day" + (i + 1), mt[11]).Add<DailyRewadCell>();
            Set(c, "NumberDayText", Txt(c.transform, "Day"));
            Set(c, "CoundRewardText", Txt(c.transform, "Amount"));
            Set(c, "RewardImage", Img(c.transform, "Image"));
            var marks = new[] { "Today", "Claimed" }.Select(n => { var x = Img(c.transform, n); Txt(x.transform, "Mark", n.ToUpper()); return x; }).ToArray();
            Set(c, "CurrentRewardImage", marks[0]);
            Set(c, "GetRewardImage", marks[1]);
            return c;
        });
        var gp = sdr.panelGetReward = Ui("Today", mt[11]).Add<DailyRewardPanelGetReward>();
        gp.RewardImage = Img(gp.transform, "Image");
        gp.CurrentDayText = Txt(gp.transform, "Day");
        gp.RewardNameText = Txt(gp.transform, "Amount");
        gp.StatusRewardText = Txt(gp.transform, "Status");
        sdr.getButton = Btn(gp.transform, "GetReward");
        gp.ButtonGetText = Txt(sdr.getButton.transform, "Label");
        var dp = dr.debugPanel = Ui("DebugPanel", mt[11], Debug.isDebugBuild);
        Btn(dp.transform, "AddHour", dr.OnAddHourClick);
        Btn(dp.transform, "AddDay", dr.OnAddDayClick);
        Btn(dp.transform, "ResetDaily", dr.OnResetClick);
        Btn(dp.transform, "ClearPrefs", dr.OnClearPrefs);
        foreach (DailyRewardText.InfoType i in Enum.GetValues(typeof(DailyRewardText.InfoType)))
        {
            var g = Ui("Info" + i, dp.transform);
            g.Add<Text>();
            g.Add<DailyRewardText>().currentType = i;
        }

        // 12: daily missions; 13: shop
        var sdm = mc.screenDailyMissions = m[12].Add<ScreenDailyMissions>();
        sdm.selectDailyLevelUIElements = Arr(3, i =>
        {
            var b = Btn(mt[12], "Daily" + (i + 1));
            var e = b.gameObject.Add<SelectDailyLevelUIElement>();
            e.id = i;
            e.reward = 100 + 50 * i;
            e.selectButton = b;
            e.idText = Txt(b.transform, "Id");
            e.idTextGO = e.idText.gameObject;
            e.nameText = Txt(b.transform, "Name");
            e.nameTextGO = e.nameText.gameObject;
            e.rewardForMission = Txt(b.transform, "Reward");
            e.locationImage = Img(b.transform, "Location");
            Set(e, "lockGO", Img(b.transform, "Done").gameObject);
            return e;
        });
        var shop = m[13].Add<InAppController>();
        Txt(mt[13], "Title", "SHOP");
        foreach (var (id, gold) in new[] { ("gold_1000", 1000), ("gold_5000", 5000), ("gold_20000", 20000), ("remove_ads", 0) })
        {
            var b = Btn(mt[13], gold > 0 ? "Gold" + gold : "RemoveAds");
            Txt(b.transform, "Label", gold > 0 ? gold + " GOLD" : "REMOVE ADS");
            var iap = b.gameObject.Add<IAPButton>();
            iap.productId = id;
            iap.onPurchaseComplete.AddListener(gold > 0 ? () => shop.AddGold(gold) : shop.RemoveAds);
        }

        Popup(ui);
        Go("AchievementController").Add<_AchievementController>();
        Go("PlayServices").Add<PlayServicesActivator>();
        Go("Notifier").Add<Notifier>();
        var bc = Go("BannerCanvas");
        bc.Add<Canvas>().enabled = false;
        var banner = Btn(bc.transform, "Banner");
        var cp = banner.gameObject.Add<CrossPromoBanner>();
        cp.uiBannerImg = banner.GetComponent<Image>();
        cp.bannerServerURL = Host.BannerUrl;
        cp.showOnStart = Host.BannerUrl != null;
        banner.onClick.AddListener(cp.BtnBanner);
    }

    static GameObject AchievementEntry()
    {
        var p = Engine.Prefab("AchievementEntry");
        var t = p.AddComponent<RectTransform>();
        var e = p.Add<GUIAchievementEntry>();
        foreach (var (f, n) in new[] { ("achievementText", "Description"), ("achievementNameText", "Name"), ("achievementCountText", "Count"), ("goldText", "Gold") })
            Set(e, f, Txt(t, n));
        foreach (var f in new[] { "goldImage", "goldPanel", "backImage" }) Set(e, f, Img(t, f));
        e.Avatar = Img(t, "Avatar");
        Set(e, "achievementButton", Btn(t, "Claim"));
        Set(e, "progressSlider", Sld(t, "Progress"));
        Set(e, "complite", Img(t, "Complete").gameObject);
        Set(e, "colorCompletedAchievement", Color.green);
        Set(e, "colorOpenedAchievement", Color.yellow);
        Set(e, "colorClosedAchievement", Color.gray);
        return p;
    }

    // PoppupController with its popup: a window with title, description, picture and close button.
    static void Popup(Transform ui)
    {
        var g = Ui("Popup", ui);
        var p = g.Add<Poppup>();
        g.Add<PoppupController>().poppup = p;
        p.window = Ui("PopupWindow", g.transform, false);
        var w = p.window.transform;
        p.titleText = Txt(w, "Title");
        p.descriptionText = Txt(w, "Description");
        p.picture = Img(w, "Picture");
        p.closeButton = Btn(w, "PopupClose");
    }
}
