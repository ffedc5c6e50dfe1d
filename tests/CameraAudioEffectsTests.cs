/*
 * Drives the game through the Host harness to check cameras, sound, effects, pooling, tween demos
 * and editor tools. Scene tests start on a fresh prefs file and click named buttons. Component
 * tests start an empty world with Empty and build objects with At and Add. They advance time with
 * Host.Frames and Host.Wait, and feed input through Host.Axis and the Input setters. A bare
 * Host.Sounds call is used to drop the sounds logged so far, so the next call holds only what came
 * after it.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using Xunit;

public class CameraAudioEffectsTests
{
    // From the menu into mission n's game scene (later missions unlocked first); the camera arrives after 10 s.
    static void Mission(int n)
    {
        // A random file name in the temp folder means each run begins with no saved progress.
        Host.Start(seed: 1, prefsPath: Path.Combine(Path.GetTempPath(), "cae-" + Path.GetRandomFileName()));
        // Mission n needs currentMaxLevel n-1 to be unlocked; for example, Mission(2) sets it to
        // 1.
        PlayerData.instance.currentMaxLevel = n - 1;
        // The first "Back" leaves the screen the menu opens on; the rest is the path down to the
        // mission button.
        foreach (var b in new[] { "Back", "Play", "SideBlue", "Missions", "Part1", "Mission" + n }) Host.Click(b);
        // Callers wait for the remaining time before the camera settles.
        Host.Wait(1);
    }

    /// <summary>
    /// Selects the tank button, then taps each x at height 360; each tap places one unit, which is
    /// why two taps log "Spawn x2".
    /// </summary>
    static void Place(params float[] xs)
    {
        Host.Click("ArmyTank");
        foreach (var x in xs) Host.Tap(x, 360);
    }

    // A fresh, empty world for the components a scene would hold on small objects.
    static void Empty()
    {
        Host.Start(prefsPath: null);
        // Removes what Host.Start loaded, so Engine.AllObjects later holds only the objects a test
        // builds.
        Engine.Reset();
    }

    static Transform At(string name, float x = 0, float z = 0)
    {
        var t = new GameObject(name).transform;
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>
    /// The object's active state is set before AddComponent, so with active false the component
    /// sits on an inactive object. Tests switch it on later, so its start-up runs at that moment.
    /// </summary>
    static T Add<T>(string name, float x = 0, float z = 0, bool active = true) where T : Component
    {
        var g = At(name, x, z).gameObject;
        g.SetActive(active);
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Reaches only non-public instance fields; a wrong name makes GetField return null and the
    /// SetValue call throws.
    /// </summary>
    static void Set(object o, string f, object v) =>
        o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v);

    /// <summary>
    /// Compares with a 0.01 tolerance on the distance and prints both vectors on failure.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 0.01f, a + " " + b);

    /// <summary>
    /// Presses or releases the mouse at one fixed screen point; the camera tests pair it with an
    /// axis value or with touches.
    /// </summary>
    static void Hold(bool down) => Input.SetMouse(new Vector3(640, 360, 0), down);

    [Fact]
    public void BattleCameraFliesToTheStartPansInItsLocationsBoxZoomsAndFollowsTheLastBot()
    {
        Mission(2); // the back yard, pivot x 1000, its box reaching 20 to the right
        var cam = Camera.main;
        var cc = cam.GetComponent<CameraController>();
        var orbit = cc.cameraOrbit;
        // Before the fly-in, the orbit looks at the "LookAt" object from distance 30, and no unit
        // button is shown yet.
        Assert.Equal("LookAt", orbit.target.name);
        Assert.Equal(30, orbit.distance);
        Assert.True(orbit.RotateByPlayer); // already within 42 degrees of the enemy side
        Assert.DoesNotContain("[ArmyTank]", Host.Screen());
        Host.Wait(3.5f);
        // After 3.5 s the orbit distance is above 45, and by 9.5 s the move target sits on the
        // location pivot.
        Assert.True(orbit.distance > 45); // zoomed out on the way
        Host.Wait(6);
        Assert.Equal(new Vector3(1000, 0, 0), cc.cameraMove.target.position);
        Assert.Contains("[ArmyTank]", Host.Screen());
        Place(540, 740);

        // Dragging left for 5 s pans right, but the position stops at 1020: the pivot at 1000 plus
        // the box's reach of 20.
        Host.Axis("HorizontalTouch", -100);
        Host.Wait(5);
        Host.Axis("HorizontalTouch", 0);
        Assert.Equal(1020, cc.cameraMove.target.position.x, 3);

        // Holding the mouse while the Horizontal axis is 1 changes the camera's yaw within two
        // frames.
        float yaw = cam.transform.eulerAngles.y;
        Host.Axis("Horizontal", 1);
        Hold(true);
        Host.Frames(2);
        Assert.NotEqual(yaw, cam.transform.eulerAngles.y);
        Host.Axis("Horizontal", 0);
        // Two touches moving apart by 20 px each per frame, held for 10 frames, zoom fully in to
        // minDist; a scroll of -20 then zooms fully out to maxDist.
        Input.SetTouches(new Touch { position = new Vector2(500, 360), deltaPosition = new Vector2(-20, 0) },
            new Touch { position = new Vector2(780, 360), deltaPosition = new Vector2(20, 0) });
        Host.Frames(10);
        Input.SetTouches();
        Hold(false);
        Assert.Equal(orbit.minDist, orbit.distance);
        Input.SetScroll(new Vector2(0, -20));
        Host.Frames(2);
        Assert.Equal(orbit.maxDist, orbit.distance);

        Host.Click("StartBattle");
        Host.Wait(20);
        Assert.Contains("VICTORY", Host.Screen());
        // After the win the field of view is 20, and the orbit now looks at a bot of team 1.
        Assert.Equal(20, cam.fieldOfView);
        Assert.Equal(1, orbit.target.GetComponent<Bot>().teamId);
    }

    [Fact]
    public void OtherCamerasPanFollowAndOrbit()
    {
        Empty();
        // The touch camera sits far from the origin at (3000, 100, 2000), so its pan can be
        // measured on its own.
        var tc = Add<TouchCamera>("Touch", 3000, 2000);
        tc.gameObject.AddComponent<Camera>();
        tc.transform.position = new Vector3(3000, 100, 2000);
        var center = At("Center");
        var demo = Add<CFX_Demo_RotateCamera>("Demo", 10);
        demo.rotationCenter = center;
        var rcc = Add<RCCCameraOrbit>("Rcc");
        rcc.target = center;
        // The follow camera: a main camera on a rig, the target its CameraMove follows, and the origin behind it.
        var rig = At("Rig");
        var main = Add<Camera>("Main");
        main.tag = "MainCamera";
        main.transform.SetParent(rig);
        main.gameObject.AddComponent<CameraMove>().target = At("Target");
        var pc = Add<PlayerCameraControl>("Player");
        Set(pc, "cameraOrigin", At("Origin", 0, -10));
        Set(pc, "cameraMinDistance", 1f);
        Set(pc, "cameraHomeDistance", 5f);
        pc.cameraStreetDistance = 10;

        Host.Frames(2); // RCC holds its start pose without a drag, orbits while dragging, then eases back
        Host.Axis("HorizontalTouch", 1);
        Host.Frames(1);
        Hold(true);
        Host.Frames(3);
        Host.Axis("HorizontalTouch", 0);
        Hold(false);
        // Three frames of drag with the axis at 1 turn the RCC orbit to a yaw of 10.
        Assert.Equal(10, rcc.transform.eulerAngles.y, 3);
        Host.Frames(1);
        // The mouse moves 100 px left in one frame. The expected x is 3000 + 100 * 5 / 720 * 20,
        // which is about 3013.89.
        Input.SetMouse(new Vector3(600, 300, 0), true);
        Host.Frames(1);
        Input.SetMouse(new Vector3(500, 300, 0), true);
        Host.Frames(1);
        Hold(false);
        Assert.Equal(3000 + 100 * 5f / 720 * 20, tc.transform.position.x, 2);
        Host.Wait(1);
        // One second later the main camera has reached the origin object at (0, 0, -10).
        Assert.Equal(0, main.transform.position.x, 2);
        Assert.Equal(-10, main.transform.position.z, 1);
        // With the static rotating flag off, the demo camera holds still for three frames. It
        // stays 10 from the center, on the negative z side, and the flag is restored afterwards.
        CFX_Demo_RotateCamera.rotating = false;
        var p = demo.transform.position;
        Host.Frames(3);
        Assert.Equal(p, demo.transform.position);
        Assert.Equal(10, p.magnitude, 3);
        Assert.True(p.z < 0);
        CFX_Demo_RotateCamera.rotating = true;

        // A box at z -4 on the RaycastObjects layer pulls the follow camera in from -10 to -1.75.
        var wall = Add<BoxCollider>("Wall", 0, -4);
        wall.gameObject.layer = LayerMask.NameToLayer("RaycastObjects");
        Host.Wait(2);
        Assert.Equal(-1.75f, main.transform.position.z, 1); // half the way to the wall
        wall.enabled = false;
        // Home mode uses the home distance of 5, and the death camera pulls back to z -30.
        pc.ApplyCameraInHome(true);
        Host.Wait(2);
        Assert.Equal(-5, main.transform.position.z, 1);
        pc.ApplyCameraInHome(false);
        pc.DeathCamera();
        Host.Wait(3);
        Assert.Equal(-30, main.transform.position.z, 1);
        Assert.InRange(rcc.transform.eulerAngles.y, 0, 1); // RCC eased back from 5 s on
    }

    [Fact]
    public void SoundsFollowTheMenuTheBattleAndLeavingIt()
    {
        // Drops the sounds logged before the start, so only menu music follows.
        Host.Sounds();
        Host.Start(seed: 1, prefsPath: Path.Combine(Path.GetTempPath(), "cae-" + Path.GetRandomFileName()));
        var am = AudioManager.instance;
        Assert.Equal("sound Music: MenuMusic", Host.Sounds());
        // The purchase logs the tap, an achievement sound and the upgrade sound.
        foreach (var b in new[] { "Back", "Play", "SideBlue", "Upgrades", "BuySoldierArmor" }) Host.Click(b);
        var s = Host.Sounds();
        Assert.Contains("sound Sfx: tap", s);
        Assert.Contains("sound Sfx: GetAchive", s);
        Assert.Contains("sound Sfx: buyupgrade", s);
        foreach (var b in new[] { "Back", "Missions", "Part1", "Mission1" }) Host.Click(b);
        Host.Wait(10);
        s = Host.Sounds();
        // Entering the mission starts the location ambience and the game music.
        Assert.Contains("sound AmbienttestLocation: AmbienttestLocation", s);
        Assert.Contains("sound Music: GameMusic", s);
        Place(540, 740);
        Assert.Contains("sound Sfx: Spawn x2", Host.Sounds());
        Assert.Equal(0.6f, am.vehicleAuidoSources[0].audioSource.volume); // the nearest tank is 30-80 away
        Assert.Equal(0, am.vehicleAuidoSources[1].audioSource.volume);
        Host.Click("StartBattle");
        // Starting the battle logs only the siren.
        Assert.Equal("sound Siren: Siren", Host.Sounds());
        Host.Wait(8);
        s = Host.Sounds();
        Assert.Contains("sound 2Tank(Clone): Tracks", s);
        Assert.Contains("sound 0Soldier(Clone): Steps", s);
        Assert.Contains("sound Mid: ShotCannon", s);
        // With units in range, the cannon shot goes to the Mid source and nothing plays on a Far
        // source.
        Assert.DoesNotContain("Far: Shot", s);
        // Leaving through Pause, Menu and Yes stops the battle music and the siren; menu music is
        // the last sound logged.
        foreach (var b in new[] { "Pause", "Menu", "Yes" }) Host.Click(b);
        Host.Wait(2);
        Assert.False(am.additiveMusic.additiveElements[0].music.isPlaying);
        Assert.False(am.sirena.isPlaying);
        Assert.EndsWith("sound Music: MenuMusic", Host.Sounds());
    }

    [Fact]
    public void DistancedSoundsAndEngineVolumeTakeTheFirstSourceThatReachesTheDistance()
    {
        Host.Start(prefsPath: null);
        var am = AudioManager.instance;
        Host.Sounds();
        // A shot at distance 50 plays on Mid and an explosion at 10 plays on Near. A death at 2e6
        // is past every source, so it logs nothing.
        am.PlayShotSound(50, (int)TypeForSound.Cannon);
        am.PlayTankExplosionSound(10);
        am.PlaySolderDedSound(2e6f); // beyond every source
        Assert.Equal("sound Mid: ShotCannon\nsound Near: TankExplosion", Host.Sounds());
        // Source 0 takes its nearest distance, 20, and plays at full volume. Source 1's 500 is
        // counted as 100 and gives 0.3.
        am.vehicleAuidoSources[0].distances.AddRange(new[] { 90f, 20f });
        am.vehicleAuidoSources[1].distances.Add(500); // counted as its maxDistance, 100
        Host.Frames(1);
        Assert.Equal(1, am.vehicleAuidoSources[0].audioSource.volume);
        Assert.Equal(0.3f, am.vehicleAuidoSources[1].audioSource.volume);
        // After ClearVehicleAudios, the next frame drops source 0 back to silence.
        am.ClearVehicleAudios();
        Host.Frames(1);
        Assert.Equal(0, am.vehicleAuidoSources[0].audioSource.volume);
    }

    [Fact]
    public void TheFailSoundWaitsItsDelayAfterEverythingStops()
    {
        Host.Start(prefsPath: null);
        var am = AudioManager.instance;
        Host.Sounds();
        // A fail result stops the background source at once. The fail sound is logged between 0.25
        // s and 0.35 s later.
        am.PlayFinalSound(false);
        Assert.False(am.backgroundAudioSource.isPlaying);
        Host.Wait(0.25f);
        Assert.Equal("", Host.Sounds());
        Host.Wait(0.1f);
        Assert.Equal("sound Sfx: fail", Host.Sounds());
    }

    [Fact]
    public void EffectsDestroyDeactivateDimSplashAndStop()
    {
        Empty();
        var gone = Add<DestroyObject>("Gone", active: false);
        var kept = Add<DestroyObject>("Kept", active: false);
        kept.isNeedDeactivate = true;
        gone.delay = kept.delay = 1;
        var dust = Add<ParticleSystem>("Dust", active: false);
        dust.duration = 0.5f;
        dust.gameObject.AddComponent<DestroyParticles>();
        Add<DecalDestroyer>("Decal").lifeTime = 1;
        var key = Add<DestroyEffect>("Key");
        var light = Add<Light>("Light");
        light.gameObject.AddComponent<csLightControl>()._lihgt = light;
        var loop = Add<ParticleSystem>("Loop", active: false);
        var move = loop.gameObject.AddComponent<CFX_Demo_Translate>();
        move.speed = 1;
        loop.gameObject.AddComponent<CFX_AutoStopLoopedEffect>().effectDuration = 1;
        var fx = Add<FxSplash>("Fx");
        fx.gameObject.AddComponent<MeshRenderer>();
        fx.gameObject.AddComponent<BoxCollider>();
        fx.gameObject.AddComponent<Rigidbody>();
        fx.Ps_Splash = Add<ParticleSystem>("Splash");
        fx.Ps_Splash.playOnAwake = false;
        fx.Ps_Trail = Add<ParticleSystem>("Trail");
        // These are switched on together so their delays start in the same frame.
        foreach (var c in new Component[] { gone, kept, dust, loop }) c.gameObject.SetActive(true);
        Host.Frames(2);
        // The dust emits 20 particles, and the looped effect starts playing.
        Assert.Equal(20, dust.emitCount);
        Assert.True(loop.isPlaying);
        // One frame with the C key down destroys the DestroyEffect object.
        Input.SetKey(KeyCode.C, true);
        Host.Frames(1);
        Input.SetKey(KeyCode.C, false);
        Assert.False(key);
        // A collider placed at x 0.5 meets the splash object. Within one frame its renderer is
        // off, its trail has stopped and its splash is playing.
        Add<BoxCollider>("Ground", 0.5f);
        Host.Frames(1);
        Assert.False(fx.GetComponent<MeshRenderer>().enabled);
        Assert.False(fx.Ps_Trail.isPlaying);
        Assert.True(fx.Ps_Splash.isPlaying);
        Host.Wait(1.2f);
        // After 1.2 s, Gone, Decal and Key are destroyed, and the rest remain in creation order.
        // Kept and Dust are only deactivated.
        Assert.Equal(new[] { "Kept", "Dust", "Light", "Loop", "Fx", "Splash", "Trail", "Ground" }, Engine.AllObjects.Select(g => g.name));
        Assert.False(kept.gameObject.activeSelf);
        Assert.False(dust.gameObject.activeSelf);
        Assert.False(loop.isPlaying);
        Assert.False(move.enabled);
        // The loop moved at speed 1 until its 1 s duration ended; then it stopped, its mover was
        // disabled and it sits at z 1.
        Assert.Equal(1, loop.transform.position.z, 1);
        // The light is still lit at 1.2 s and has reached zero one second later, by which time the
        // splash object is gone.
        Assert.True(light.intensity > 0);
        Host.Wait(1);
        Assert.Equal(0, light.intensity);
        Assert.False(fx);
    }

    [Fact]
    public void APropABotDrivesIntoBreaksWithDustFromTheLocationsPool()
    {
        Mission(2);
        Host.Wait(10);
        Place(540, 640, 740); // the enemy holds until hit, then drives out through the crate
        var crate = Object.FindObjectOfType<DestroyableObject>();
        var at = crate.transform.position;
        Host.Click("StartBattle");
        // Runs up to 900 frames, stopping early once the crate is destroyed.
        for (int i = 0; i < 900 && crate; i++) Host.Frames(1);
        Assert.False(crate);
        // Exactly one pooled dust instance is active; it sits one unit above the crate and emitted
        // 20 particles.
        var dust = GameController.instance.locationController.destroyParticlesPool.instances.Single(i => i.gameObject.activeSelf);
        Assert.Equal(at + Vector3.up, dust.transform.position);
        Assert.Equal(20, dust.GetComponent<ParticleSystem>().emitCount);
        var gun = Add<GunWithObjectPooling>("Gun", active: false); // pooling an active object
        (gun.prefab, gun.isBullet) = (dust, false);
        gun.gameObject.SetActive(true);
        // Shoot returns an instance even though the prefab it pools is an active object.
        Assert.NotNull(gun.Shoot(gun.transform));
    }

    [Fact]
    public void TweenDemosLoopTheirMoves()
    {
        Empty();
        var basics = Add<Basics>("Basics");
        basics.cubeA = At("A");
        var b = basics.cubeB = At("B", 1);
        var t = Add<Sequences>("Sequences").target = At("T");
        Host.Frames(1); // Start; the tweens run from the next frame
        Host.Wait(1);
        // After 1 s, B has reached (-1, 2, 0) and the target has risen to y 2.
        Near(new Vector3(-1, 2, 0), b.position);
        Assert.Equal(2, t.position.y, 2);
        Host.Wait(1);
        // At 2 s, A is back at the origin, and the target is at x 4 with its y scale at 0.2.
        Near(Vector3.zero, basics.cubeA.position);
        Assert.Equal(4, t.position.x, 2);
        Assert.Equal(0.2f, t.localScale.y, 2);
        Host.Wait(9); // the sequence ended at 8 s, Basics keeps going
        Near(Vector3.zero, t.position);
        Assert.Equal(1, t.localScale.y, 2);
        Near(new Vector3(-1, 2, 0), b.position);
    }

    [Fact]
    public void EditorToolsCopyScaleDeleteAndReparent()
    {
        Empty();
        var trees = Add<ChangeTrees>("Trees");
        for (int i = 0; i < 2; i++) At("Old", i * 5).SetParent(trees.transform);
        trees.prefabs = new[] { Engine.Prefab("Pine") };
        var tt = trees.transform;
        trees.DeleteOld(); // nothing counted yet
        Assert.Equal(2, tt.childCount);
        // Each old child gets a scale between 0.5 and 1 on x.
        trees.ScaleTree();
        var scale = tt.GetChild(1).localScale;
        Assert.InRange(scale.x, 0.5f, 1f);
        // Change adds a Pine clone for each child, with the same position and scale; child 3
        // copies the Old object at x 5.
        trees.Change();
        Assert.Equal(4, tt.childCount);
        Assert.Equal(new Vector3(5, 0, 0), tt.GetChild(3).position);
        Assert.Equal(scale, tt.GetChild(3).localScale);
        // DeleteOld now removes the two counted originals, leaving the clones at indexes 0 and 1.
        trees.DeleteOld();
        Assert.Equal(new[] { "Pine(Clone)", "Pine(Clone)" }, Enumerable.Range(0, 2).Select(i => tt.GetChild(i).name));

        var root = At("Root");
        At("Sibling").SetParent(root);
        var mover = Add<MoveSceneObjectHierarchy>("Mover");
        mover.transform.SetParent(root);
        // "Move" is sent by name, and it reparents the mover under its sibling.
        mover.SendMessage("Move");
        Assert.Equal("Sibling", mover.transform.parent.name);
    }
}
