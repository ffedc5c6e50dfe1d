// The "game" scene as Unity's scene file would hold it: camera, two locations, the battle UI and the controllers.
// The camera and GameMenuController are made before GameController, whose Awake needs them awake.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

static partial class Scenes
{
    public static void Game()
    {
        Go("EventSystem").Add<EventSystem>();
        var camGo = Go("Main Camera");
        var cam = camGo.Add<Camera>();
        cam.tag = "MainCamera";
        var cc = camGo.Add<CameraController>();
        var orbit = cc.cameraOrbit = camGo.Add<CameraOrbit>();
        var move = cc.cameraMove = camGo.Add<CameraMove>();
        orbit.camera = cam;
        move.cameraOrbit = orbit;
        move.maxValue = Arr(2, i => new MaxValue { maxHRMove = 30 - 10 * i, maxHLMove = 30, maxVUMove = 50, maxVDMove = 20 });
        var light = Go("Light", null, true, 0, 30, 0).Add<Light>();

        // Locations: 0 the test one at the origin, 1 the back yard. Each has one battlefield.
        var locs = Go("Locations").transform;
        var waves = new Transform[0];
        var locations = Arr(2, i =>
        {
            var l = Go(i == 0 ? "TestLocation" : "BackYard", locs, true, i * 1000).Add<Location>();
            var lt = l.transform;
            l.typeOfMap = (TypeOfMap)i;
            var ground = Go("Ground", lt);
            ground.layer = LayerMask.NameToLayer("Terrain");
            Box(ground, new Vector3(0, -0.5f, 20), new Vector3(200, 1, 200));
            var bf = Go("Field", lt).Add<BattleField>();
            l.battleFields = new[] { bf };
            var ft = bf.transform;
            bf.startPoints = new[] { Go("Start1", ft).transform, Go("Start2", ft, true, 0, 0, 40).transform };
            bf.startPoints[1].localEulerAngles = new Vector3(0, 180, 0);
            bf.startCameraPositionTransform = Go("CameraStart", ft, true, 0, 20, -20).transform;
            bf.startCameraPositionTransform.localEulerAngles = new Vector3(40, 0, 0);
            bf.objectToLookCameraTransform = Go("LookAt", ft, true, 0, 0, 20).transform;
            bf.spawnZoneGO = Zone("SpawnZone", ft, 0);
            bf.sandboxSpawnZoneGOs = new[] { Zone("SandboxZone1", ft, 0), Zone("SandboxZone2", ft, 40) };
            if (i == 1)
            {
                waves = new[] { Go("Wave1", ft, true, 0, 0, 45).transform, Go("Wave2", ft, true, 10, 0, 50).transform };
                foreach (var w in waves) w.localEulerAngles = new Vector3(0, 180, 0);
                var crate = Go("Crate", ft, true, -6, 0.5f, 35); // on the enemy's way in, 5 ahead of its second place (z 40, 6 apart)
                crate.layer = LayerMask.NameToLayer("Obstacle");
                Box(crate, Vector3.zero, Vector3.one).isTrigger = true;
                crate.Add<DestroyableObject>();
            }
            return l;
        });
        orbit.target = locations[0].battleFields[0].objectToLookCameraTransform;

        // The battle UI
        var ui = Ui("GameUI", null).transform;
        var gm = ui.gameObject.Add<GameMenuController>();
        gm.cameraControlJoystickGO = Ui("Joystick", ui);
        var m = gm.menus = new[] { "Hud", "Pause", "ArmyPanel", "Win", "Lose", "Confirm" }.Select(n => Ui(n, ui, n == "Hud")).ToArray();
        var mt = m.Select(g => g.transform).ToArray();
        Btn(mt[0], "Pause", gm.ShowPauseMenuMenu);
        var goldText = Txt(mt[0], "Gold");
        var cheat = Btn(mt[0], "CheatWin");
        cheat.gameObject.Add<OnEveryCheatButton>();
        Btn(mt[1], "Resume", gm.OnResumeButtonClick);
        Btn(mt[1], "Restart", gm.OnRestartButtonClick);
        Btn(mt[1], "Menu", gm.ShowConfirmText);
        Txt(mt[3], "Title", "VICTORY");
        Txt(mt[4], "Title", "DEFEAT");
        gm.rewardTexts = new[] { Txt(mt[3], "Reward"), Txt(mt[4], "Reward") };
        gm.x2ButtonGOs = new[] { 3, 4 }.Select(i => Btn(mt[i], "X2", gm.OnX2ButtonClick).gameObject).ToArray();
        foreach (var x in gm.x2ButtonGOs) x.SetActive(false);
        gm.NextLevelButtonGO = Btn(mt[3], "Next", gm.OnNextLevelButtonClick).gameObject;
        Txt(gm.NextLevelButtonGO.transform, "Label", "NEXT");
        foreach (var i in new[] { 3, 4 })
        {
            Btn(mt[i], "Restart", gm.OnRestartButtonClick);
            Btn(mt[i], "Menu", gm.OnMenuButtonClick);
        }
        Txt(mt[5], "Title", "LEAVE THE BATTLE?");
        Btn(mt[5], "Yes", gm.OnMenuButtonClick);
        Btn(mt[5], "No", gm.OnResumeButtonClick);

        var battle = gm.battleUIGO = Ui("BattleUI", ui);
        gm.allHealthSlider = Sld(battle.transform, "Health");
        gm.leftSideText = Txt(battle.transform, "LeftSide", "YOU");
        gm.rightSideText = Txt(battle.transform, "RightSide", "ENEMY");
        gm.winSideText = Txt(battle.transform, "WinSide");
        gm.winSideText.gameObject.SetActive(false);

        // The army menu starts inactive: its OnEnable reads the mission that GameController sets up.
        var army = gm.chooseArmyMenuGO = Ui("ChooseArmy", ui, false);
        var at = army.transform;
        var ca = gm.chooseArmyMenu = army.Add<ChooseArmyMenu>();
        ca.pointsText = Txt(at, "Points");
        ca.StartBattleButton = Btn(at, "StartBattle", gm.OnStartBattleClick);
        Btn(at, "RemoveAll", gm.RemoveAllBots);
        ca.additiveText = Ui("AdditiveText", at);
        ca.chooseCountryPanelGO = Ui("CountryPanel", at);
        var cp = ca.chooseCountryPanelGO.transform;
        Btn(cp, "CountryPrev", () => ca.OnArrowButtonClick(-1));
        Btn(cp, "CountryNext", () => ca.OnArrowButtonClick(1));
        ca.countryNameText = Txt(cp, "Country");
        ca.yourTeam = Img(cp, "Flag");
        ca.listOfSprites = Data.Countries.Select(c => Spr("Flag" + c)).ToList();
        ca.interactableColor = ca.unSelectedColor = Color.white;
        ca.notInteractableColor = Color.gray;
        ca.selectedColor = Color.green;
        ca.elements = Arr(5, k =>
        {
            var b = Btn(at, "Army" + (BotName)k);
            var e = b.gameObject.Add<ChooseArmyUIElement>();
            var et = b.transform;
            e.selectButton = b;
            e.selectImage = b.GetComponent<Image>();
            e.nameText = Txt(et, "Name");
            e.avatarImage = Img(et, "Avatar");
            e.costText = Txt(et, "Cost");
            e.elementPanelImage = Img(et, "Panel");
            e.unableUnit = Img(et, "Unable");
            e.lockImage = Ui("Lock", et);
            Txt(e.lockImage.transform, "Text");
            e.paramUIElements = Arr(5, p =>
            {
                var pe = Ui("Param" + p, et).Add<ParamUIElement>();
                pe.paramNameText = Txt(pe.transform, "Name");
                pe.curValueParamText = Txt(pe.transform, "Value");
                return pe;
            });
            return e;
        });

        // Boosters: the air strike button, shown from the battle's start.
        var boosters = Ui("Boosters", ui);
        ca.boosters = new List<GameObject> { boosters };
        var bb = Btn(boosters.transform, "AirStrike");
        var strike = bb.gameObject.Add<AirStrikeBooster>();
        var btn = bb.gameObject.Add<BoosterBtn>();
        Set(btn, "booster", strike);
        Set(btn, "boosterBtn", bb);
        Set(btn, "cdImg", Img(bb.transform, "Cooldown"));
        Set(btn, "cdText", Txt(bb.transform, "CooldownText"));
        Set(btn, "cdTime", 10f);
        Set(boosters.Add<BoosterPanel>(), "boosterBtns", new List<BoosterBtn> { btn });
        var bomb = Go("AirStrikeBomb", null, false).Add<AirStrike>();
        bomb.explosions = new[] { Data.bigExplosion };
        bomb.damage = 60;
        bomb.bombRadius = 8;
        strike.airStrike = bomb;

        // The mission dialog: click "Dialog" for the next line, or "Skip".
        var dg = Btn(ui, "Dialog");
        var dlg = dg.gameObject.Add<DialogPanel>();
        dg.onClick.AddListener(dlg.OnClick);
        foreach (var f in new[] { "backGroundImage", "RightPersonImage", "LeftPersonImage" }) Set(dlg, f, Img(dg.transform, f.Replace("Image", "")));
        Set(dlg, "RightDialogText", Txt(dg.transform, "RightText"));
        Set(dlg, "LeftDialogText", Txt(dg.transform, "LeftText"));
        Set(dlg, "skipButton", Btn(dg.transform, "Skip"));
        Popup(ui);

        // The controllers
        var gcGo = Go("GameController");
        var gc = gcGo.Add<GameController>();
        Set(gc, "goldText", goldText);
        cheat.onClick.AddListener(gc.WinCheeet);
        gc.gameMenu = gm;
        gc.cameraController = cc;
        gc.bulletsParent = Go("Bullets", gcGo.transform).transform;
        var bc = gc.botController = gcGo.Add<BotController>();
        bc.teamsInfos = new[] { new TeamInfo(), new TeamInfo() };
        var lc = gc.locationController = gcGo.Add<LocationController>();
        lc.locations = locations;
        lc.directionalLight = light;
        lc.directionslLightTransform = light.transform;
        lc.dayTimeStates = new[]
        {
            new DayTimeState { lightRotation = 50, skybox = Mat("SkyDay") },
            new DayTimeState { lightRotation = 15, skybox = Mat("SkyEvening"), intensity = 0.6f, lightColor = new Color(1, 0.7f, 0.5f), fogChance = 0.5f },
        };
        var pool = Go("DustPool", gcGo.transform).Add<GunWithObjectPooling>();
        pool.prefab = Data.dust;
        pool.isBullet = false;
        pool.maximumInstanceCount = 3;
        lc.destroyParticlesPool = pool;
        gc.missionController = gcGo.Add<MissionController>();
        gc.missionController.levelInfo = Data.Missions.Select((x, i) => new LevelInfo
        {
            name = i, selectedLocationId = x.loc, MissionType = x.type, availableUnits = x.units, pointToBot = x.bot,
            pointToPlayer = x.player, rewardForLevel = x.exp, botSpawnZoneForOnTheWay = x.type == MissionType.OnTheWay ? waves : new Transform[0],
        }).ToArray();
        gc.dialogsController = gcGo.Add<DialogsController>();
        gc.dialogsController.dialogs = Data.Missions.Select((x, i) => new DialogsController.Dialog
        {
            background = Spr("DialogBackground"),
            lines = new[] { Line(1, 2), Line(3, 4) },
        }).ToArray();
        Go("AchievementController").Add<_AchievementController>();
    }

    static DialogsController.Line Line(int right, int left) => new DialogsController.Line
    {
        rightSprite = Spr("Commander"), leftSprite = Spr("Scout"), rightText = "Dialog." + right, leftText = "Dialog." + left,
    };

    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size)
    {
        var b = g.Add<BoxCollider>();
        b.center = center;
        b.size = size;
        return b;
    }

    // A spawn zone: an inactive flat box on the SpawnZone layer that takes taps.
    static GameObject Zone(string name, Transform parent, float z)
    {
        var g = Go(name, parent, false, 0, 0.5f, z);
        g.layer = LayerMask.NameToLayer("SpawnZone");
        Box(g, Vector3.zero, new Vector3(40, 1, 16));
        g.Add<SpawnSelectedBot>();
        return g;
    }
}
