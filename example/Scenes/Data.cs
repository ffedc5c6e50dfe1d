// The game's data, as the menu scene's persistent PlayerData holds it: three armies of five units (one per
// BotType), upgrades, missions, ranks, achievements, and the bot prefabs with their bullets and effects.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

static class Data
{
    public static readonly string[] Countries = { "Red", "Green", "Blue" };
    public static readonly string[] Upgrades = { "Armor", "Defence", "Damage", "ShotsPerMinute", "Range" };
    static readonly float[] Increments = { 2, 0.1f, 2, 4, 5 };

    // Per BotName (Soldier, Tank, Plane, AntiAircraft, Artillery); the sound index is the same.
    static readonly BotType[] Types = { BotType.Solder, BotType.Tank, BotType.Fly, BotType.Zenitk, BotType.Artllery };
    static readonly int[] Cost = { 20, 40, 50, 30, 45 }, Unlock = { 0, 0, 2, 1, 3 };
    static readonly float[] Speed = { 4, 5, 0, 0, 0 };
    // armor, defence, damage, shots per minute, range. The anti-aircraft gun reloads within a frame, as each shot
    // goes where its target was at the last one: a plane moves a sixth of its box between two frames.
    static readonly float[][] Params =
    {
        new[] { 60f, 0.05f, 15, 40, 3 }, new[] { 120f, 0.03f, 35, 30, 4 }, new[] { 80f, 0.05f, 25, 30, 5 },
        new[] { 90f, 0.05f, 30, 2000, 6 }, new[] { 80f, 0.05f, 40, 12, 6 },
    };

    static BotName[] U(params BotName[] u) => u;

    // Missions: kind, location, enemy, enemy units, enemy points, player points, gold reward, exp.
    // OnTheWay waves always come from country 1 (BotController.SpawnBotOnTheWay), so its enemy is Green.
    public static readonly (MissionType type, int loc, TypeOfEnemy enemy, BotName[] units, int bot, int player, int gold, int exp)[] Missions =
    {
        (MissionType.StandardFight, 0, TypeOfEnemy.Red, U(BotName.Soldier, BotName.Tank), 60, 100, 100, 150),
        (MissionType.Assault, 1, TypeOfEnemy.Green, U(BotName.Soldier, BotName.Tank), 80, 120, 150, 200),
        (MissionType.Defense, 1, TypeOfEnemy.Red, U(BotName.Tank, BotName.Soldier), 80, 120, 150, 250),
        (MissionType.OnTheWay, 1, TypeOfEnemy.Green, U(BotName.Soldier, BotName.Tank), 60, 140, 200, 300),
        (MissionType.StandardFight, 1, TypeOfEnemy.Red, U(BotName.Tank, BotName.Plane, BotName.Soldier), 100, 150, 250, 350),
        (MissionType.StandardFight, 0, TypeOfEnemy.Green, U(BotName.Soldier, BotName.Tank, BotName.Plane, BotName.AntiAircraft, BotName.Artillery), 140, 180, 300, 400),
    };

    static GameObject explosion, muzzle;
    public static GameObject bigExplosion;
    static ProjectileWithObjectPooling bullet;
    public static ProjectileWithObjectPooling dust;
    static Material burnt;

    public static PlayerData Player()
    {
        explosion = Fx("Explosion", true, 3f);
        muzzle = Fx("MuzzleFlash", false, 0.2f);
        burnt = Kit.Mat("Burnt");
        bigExplosion = Fx("BigExplosion", false, 1f);
        var d = Fx("Dust", false, 1f);
        d.SetActive(false);
        dust = d.Add<ProjectileWithObjectPooling>();
        var b = Engine.Prefab("Bullet");
        b.SetActive(false);
        Kit.Go("Trail", b.transform);
        var bl = b.Add<Bullet>();
        bl.attackType = AttackType.Straight;
        bl.explosions = new[] { Fx("BulletHit", false, 0.5f) };
        bullet = b.Add<ProjectileWithObjectPooling>();

        var pd = Kit.Go("PlayerData").Add<PlayerData>();
        pd.countrys = Kit.Arr(3, Country);
        pd.upgradeParams = Kit.Arr(5, i => new UpgradeParam { name = "Upgrade." + Upgrades[i], increment = Increments[i], stepsCount = 5, startCost = 50 });
        pd.rewardForLevel = Missions.Select(m => new RewardForLevel { winReward = m.gold }).ToArray();
        pd.levels = Missions.Select((m, i) => new LVLINFO(i, m.enemy)).ToList();
        pd.dailyLevels = Missions.Select((m, i) => new LVLINFO(i, m.enemy)).ToList();
        pd.allBattlesCount = pd.maxMissions = Missions.Length;
        pd.winAtSandBoxExp = 100;
        pd.avatars = Kit.Arr(15, i => Kit.Spr("Rank" + (i + 1)));
        pd.achievementsData = Achievements();
        return pd;
    }

    static Country Country(int c) => new Country
    {
        name = "Country." + Countries[c],
        SandBoxBattleCount = new int[3],
        possibleVehicles = Kit.Arr(5, k => new Vehicle
        {
            prefab = BotPrefab(c, k), name = ((BotName)k).ToString(), avatarSprite = Kit.Spr(Countries[c] + (BotName)k),
            pointsCost = Cost[k], levelToAvailable = Unlock[k], startParams = (float[])Params[k].Clone(),
        }),
    };

    // An effect prefab: particles that destroy their object, or that only deactivate to be shown again.
    static GameObject Fx(string name, bool destroy, float duration)
    {
        var g = Engine.Prefab(name);
        g.Add<ParticleSystem>().duration = duration;
        if (destroy) g.Add<DestroyObject>().delay = duration;
        else g.Add<DestroyParticles>();
        return g;
    }

    // The prefab's name starts with the country digit, which BotController reads from the clone's name.
    static GameObject BotPrefab(int c, int k)
    {
        var root = Engine.Prefab(c + ((BotName)k).ToString());
        var t = root.transform;
        Kit.Go("Body", t).Add<MeshRenderer>().sharedMaterial = Kit.Mat(Countries[c]);
        var col = Kit.Go("Collider", t);
        col.layer = LayerMask.NameToLayer("Bot");
        var box = col.Add<BoxCollider>();
        box.center = new Vector3(0, 0.4f, 0);
        box.size = new Vector3(2, 1, 2);
        var turret = Kit.Go("Turret", t, y: 1).transform;
        var barrel = Kit.Go("Barrel", turret, z: 0.5f).transform;
        var end = Kit.Go("End", barrel, z: 1).transform;
        Kit.Go("Marker", t, y: 3).Add<Looking>();
        if (k == 3) Kit.Go("Radar", turret, y: 0.5f).Add<Rotator>();

        var bot = root.Add<Bot>();
        bot.botType = Types[k];
        bot.typeForSound = (TypeForSound)k;
        bot.botName = (BotName)k;
        bot.isPlane = k == 2;
        bot.destroyExplosion = new[] { explosion };
        bot.walkSound = Kit.Clip(k == 0 ? "Steps" : "Tracks");
        var w = root.Add<Weapon>();
        w.weaponEndTransform = end;
        w.turretTransform = turret;
        w.turrentBarrelTransform = barrel;
        w.fireEffectGO = muzzle;
        var gun = root.Add<GunWithObjectPooling>();
        gun.prefab = bullet;
        gun.maximumInstanceCount = 5;
        root.Add<NavMeshAgent>().speed = Speed[k];
        root.Add<ChangeMaterial>().destroyedMaterial = burnt;
        root.Add<ChangeLayer>();
        root.Add<Rigidbody>().isKinematic = true;
        root.Add<AudioSource>().playOnAwake = false;
        if (k == 0) root.Add<Animation_Controller>().animator = root.Add<Animator>();
        if (k == 2)
        {
            var p = root.Add<Plane>();
            p.propellerTransforms = new[] { Kit.Go("Propeller", t, z: 1.5f).transform };
            p.propellerRotationVector = new Vector3(0, 0, 30);
            box.center = Vector3.zero; // round the plane's middle, where guns aim, wings included
            box.size = new Vector3(4, 2, 4);
        }
        return root;
    }

    static AchievementsData Achievements()
    {
        var d = ScriptableObject.CreateInstance<AchievementsData>();
        d.achievements = new Achievement[]
        {
            A<AllLevelUpgradeAchievement>(50), A<MaxLevelUpgradeAchievement>(50),
            A<AllWinAtCountryAchievement>(300, a => a.countryId = 2),
            A<CompleteLastMissionOnMapAchievement>(100, a => a.level = 0),
            A<CountOfEarnedMoneyAchievement>(50, a => a.moneyCount = 100),
            A<CountOfSpendedMoneyAchievement>(50, a => a.moneyCount = 100),
            A<OnlyOneTypeOfUnits>(100, a => { a.countryId = 2; a.winsCount = 1; }),
            A<PlayerLevelAchievement>(100, a => a.targetLevel = 2),
            A<SandboxBattleCountCbyCAchievement>(100, a => a.battleCount = 1),
            A<UnlockUnitAchievement>(100, a => a.level = 1),
            A<UseAirStrikeAchievement>(50), A<WinCountAchievement>(50),
            A<WinCountAtCountryAchievement>(100, a => { a.countryId = 2; a.winsCount = 1; }),
            A<WinWithMoreThan100PTS>(100, a => { a.countryId = 2; a.winsCount = 1; }),
        };
        return d;
    }

    static T A<T>(int reward, Action<T> set = null) where T : Achievement
    {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = typeof(T).Name;
        a.localizationKeyName = "Ach." + a.name;
        a.localizationKeyDescription = "Ach." + a.name + ".Desc";
        a.sprite = Kit.Spr(a.name);
        a.rewardMoney = reward;
        Kit.Set(a, "requireActionCount", 1);
        set?.Invoke(a);
        return a;
    }
}
