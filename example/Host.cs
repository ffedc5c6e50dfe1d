// The host's part that Unity plays: project settings, the scenes, the frame loop and the player's input.
// Program and the tests drive the game through it the same way.
using System;
using System.Linq;
using System.Text;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float Dt = 1f / 30f;
    // Read by Start; URLButton, CrossPromoBanner and GMSocialButtons parse it (company = second part).
    public static string Identifier = "com.zalteza.minibattle";
    public static string BannerUrl;

    public static void Start(bool debugBuild = false, int? seed = null, string prefsPath = "prefs.txt", string bannerUrl = null)
    {
        Engine.Reset();
        string[] layers = { "SpawnZone", "Terrain", "Water", "Bot", "RaycastObjects", "DestroyedBot", "Obstacle" };
        for (int i = 0; i < layers.Length; i++) Engine.SetLayer(8 + i, layers[i]);
        UnityEngine.Screen.width = 1280;
        UnityEngine.Screen.height = 720;
        Application.identifier = Identifier;
        Debug.isDebugBuild = debugBuild;
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        PlayerPrefs.Path = prefsPath;
        BannerUrl = bannerUrl;
        CrossPromoData.isCrossShowed = false;
        Engine.RegisterScene("menu", Scenes.Menu);
        Engine.RegisterScene("loading", Scenes.Loading);
        Engine.RegisterScene("game", Scenes.Game);
        Engine.LoadNow("menu");
        Frames(3);
    }

    // Frames at the fixed step; each also lets a millisecond of real time pass for downloads (WWW).
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step(Dt);
            System.Threading.Thread.Sleep(1);
        }
    }

    // Loads a registered scene ("menu", "loading" or "game") as SceneManager.LoadScene does; runs the load and Start frames.
    public static void Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Frames(2);
    }

    // Runs the onClick of the active, interactable button named so, then one frame.
    public static string Click(string name)
    {
        var b = Engine.AllObjects.Where(o => o.name == name && Shown(o)).Select(o => o.GetComponent<Button>())
            .FirstOrDefault(x => x && x.enabled && x.interactable);
        if (!b) return "no active button " + name;
        b.onClick.Invoke();
        Frames(1);
        return null;
    }

    // A press on one frame and the release on the next, at a screen point; then a few frames.
    public static string Tap(float x, float y)
    {
        var p = new Vector3(x, y, 0);
        var cam = Camera.main;
        var ray = cam ? cam.ScreenPointToRay(p) : default;
        string what = cam && Physics.Raycast(ray.origin, ray.direction, out var hit, cam.farClipPlane) ? hit.collider.name : "nothing";
        Input.SetMouse(p, true);
        Frames(1);
        Input.SetMouse(p, false);
        Frames(4);
        return "tapped " + what;
    }

    public static string Axis(string name, float value)
    {
        CnInputManager.SetAxis(name, value);
        return null;
    }

    public static string Wait(float seconds)
    {
        Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / Dt)));
        return null;
    }

    public static void Quit() => Engine.Quit();

    // What plays since the last call, as "source: clip" with repeat counts.
    public static string Sounds()
    {
        var s = string.Join("\n", AudioSource.Log.GroupBy(l => l).Select(g => "sound " + g.Key + (g.Count() > 1 ? " x" + g.Count() : "")));
        AudioSource.Log.Clear();
        return s;
    }

    // Every shown text and button in hierarchy order, the open popup, and the objects that take taps.
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (var root in Engine.AllObjects.Where(o => !o.transform.parent)) List(root.transform, "", sb);
        var pop = PoppupController.instance;
        if (pop && pop.poppup && pop.poppup.window.activeInHierarchy)
            sb.AppendLine("popup: " + pop.poppup.titleText.text + " | " + pop.poppup.descriptionText.text);
        var cam = Camera.main;
        if (!cam) return sb.ToString();
        foreach (var go in Engine.AllObjects.Where(o => o.activeInHierarchy && o.GetComponent<Collider>()
            && o.GetComponents<MonoBehaviour>().Any(m => m.enabled && m.GetType().GetMethod("OnMouseUp") != null)))
            sb.Append(At(cam, "tap " + go.name, go.transform.position));
        foreach (var b in UnityEngine.Object.FindObjectsOfType<Bot>().Where(b => !b.isDead))
            sb.Append(At(cam, $"unit {b.name} team {b.teamId} armor {b.curArmor:0}", b.transform.position));
        return sb.ToString();
    }

    // A line with the point's place on screen, or nothing when it is off screen.
    static string At(Camera cam, string what, Vector3 world)
    {
        var p = cam.WorldToScreenPoint(world);
        return p.z > 0 && p.x >= 0 && p.y >= 0 && p.x <= cam.pixelWidth && p.y <= cam.pixelHeight ? $"{what}: {p.x:0} {p.y:0}\n" : "";
    }

    static void List(Transform t, string path, StringBuilder sb)
    {
        var go = t.gameObject;
        if (!go.activeSelf || !Shown(go)) return;
        path += go.name;
        foreach (var x in go.GetComponents<Text>()) if (x.enabled && x.text != "") sb.AppendLine(path + ": " + x.text);
        var sl = go.GetComponent<Slider>();
        if (sl && sl.enabled) sb.AppendLine(path + ": " + sl.value.ToString("0.##"));
        var b = go.GetComponent<Button>();
        if (b && b.enabled) sb.AppendLine("[" + go.name + "]" + (b.interactable ? "" : " (off)"));
        for (int i = 0; i < t.childCount; i++) List(t.GetChild(i), path + "/", sb);
    }

    static bool Shown(GameObject go)
    {
        var c = go.GetComponentInParent<Canvas>();
        return go.activeInHierarchy && (!c || c.enabled);
    }
}
