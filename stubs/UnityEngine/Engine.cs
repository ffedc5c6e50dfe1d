// Stand-in for the Unity engine's player loop: the host registers scenes, loads them and steps frames.
// It runs the lifecycle messages, coroutines, invokes, destroys and scene loads, and clones objects the
// way Unity's serializer does for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly string[] layers = new string[32];
        internal static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> deferred = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int deferDepth;
        internal static string pendingScene, activeScene = "";

        // Errors logged and exceptions thrown by scripts since the last Reset.
        public static readonly List<string> Errors = new List<string>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        static Engine()
        {
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
            Array.Copy(builtIn, layers, builtIn.Length);
        }

        public static void SetLayer(int index, string name) => layers[index] = name;
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
        }

        // A prefab root: it and its children never run and survive scene loads; Instantiate makes live copies.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.prefabRoot = true;
            return go;
        }

        public static IEnumerable<GameObject> AllObjects => objects.Where(o => o && !o.IsAsset).ToList();

        internal static IEnumerable<T> Live<T>() where T : class
            => objects.Where(o => o && !o.IsAsset && o.activeInHierarchy).SelectMany(o => o.components).Where(c => c).OfType<T>();

        // As Unity unloads a scene: every behaviour gets OnDisable while the scene's objects still live, then all are destroyed.
        public static void LoadNow(string name)
        {
            var dying = objects.Where(go => go && go.tr.parentTr == null && !go.dontDestroy && !go.prefabRoot).ToList();
            foreach (var b in behaviours.ToList())
                if (b && b.enableCalled && dying.Contains(b.transform.root.gameObject)) { b.enableCalled = false; Call(b, "OnDisable", null); }
            foreach (var go in dying) DestroyNow(go);
            objects.RemoveAll(o => !o);
            activeScene = name;
            // A scene name that was never registered throws KeyNotFoundException here, whereas
            // Unity logs an error and loads nothing.
            Defer(scenes[name]);
        }

        static void Defer(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            if (deferDepth > 0) return;
            while (deferred.Count > 0)
            {
                var list = deferred.ToList();
                deferred.Clear();
                foreach (var b in list) Refresh(b);
            }
        }

        public static void Step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.frameCount++;
            Input.NewFrame();
            Physics.Step();
            foreach (var b in behaviours.ToList())
                if (b && b.enableCalled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            RunPhase("Update");
            foreach (var inv in invokes.ToList())
            {
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (Time.time < inv.due || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                Call(inv.owner, inv.method, null);
            }
            foreach (var c in coroutines.ToList()) if (!c.done) Resume(c);
            coroutines.RemoveAll(c => c.done);
            RunPhase("LateUpdate");
            foreach (var d in destroys.ToList())
                if (d.due <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
            objects.RemoveAll(o => !o);
            behaviours.RemoveAll(b => !b);
            foreach (var op in asyncLoads.ToList())
            {
                // Progress rises by 0.25 each Step, so a load reaches 1 on its fourth Step (0.25,
                // 0.5, 0.75, 1) and, if activation is allowed, the scene loads at the end of that
                // same Step. With allowSceneActivation off, progress stays at 1 without isDone,
                // whereas Unity holds progress at 0.9 in that case.
                op.progress = Mathf.Min(1f, op.progress + 0.25f);
                if (op.progress >= 1f && op.allowSceneActivation) { asyncLoads.Remove(op); pendingScene = op.scene; op.isDone = true; }
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        static void RunPhase(string phase)
        {
            foreach (var b in behaviours.ToList())
                if (b && b.enableCalled && b.started) Call(b, phase, null);
        }

        // OnApplicationQuit to every behaviour, then PlayerPrefs.Save.
        public static void Quit()
        {
            // Only OnApplicationQuit runs and every object stays alive, with none of the OnDisable
            // and OnDestroy calls that Unity sends while quitting.
            foreach (var b in behaviours.ToList()) if (b && b.awoken) Call(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        // Destroys every object and forgets scenes, time, coroutines and invokes: a fresh world.
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (go && go.tr.parentTr == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); deferred.Clear(); coroutines.Clear(); invokes.Clear();
            asyncLoads.Clear(); destroys.Clear(); scenes.Clear(); sceneNames.Clear(); Errors.Clear();
            pendingScene = null; activeScene = "";
            Time.time = Time.unscaledTime = 0f;
            Time.timeScale = 1f;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Added(Component c)
        {
            if (!(c is Behaviour b)) return;
            behaviours.Add(b);
            if (deferDepth > 0) deferred.Add(b); else Refresh(b);
        }

        internal static void RefreshTree(Transform t)
        {
            if (deferDepth > 0) return;
            foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList()) Refresh(b);
            foreach (var child in t.children.ToList()) RefreshTree(child);
            if (!t.gameObject.activeInHierarchy) StopCoroutines(c => c.owner && c.owner.gameObject == t.gameObject);
        }

        internal static void Refresh(Behaviour b)
        {
            if (!b || b.go == null || deferDepth > 0 && deferred.Contains(b)) return;
            bool live = b.go.activeInHierarchy && !b.go.IsAsset;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
                if (!b) return;
            }
            bool want = live && b.EnabledFlag;
            if (want && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable", null); }
            else if (!want && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable", null); }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!destroys.Any(d => ReferenceEquals(d.obj, obj))) destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.tr.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.tr.parentTr?.children.Remove(go.tr);
                go.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable", null); }
                if (b.awoken) Call(b, "OnDestroy", null);
                StopCoroutines(co => co.owner == b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[key] = m;
        }

        // Calls a message by name (with one argument when given, or none when the method takes none).
        internal static bool Call(object target, string name, object arg)
        {
            var m = arg != null ? FindMethod(target.GetType(), name, 1) : null;
            m = m ?? FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = owner, method = method, Root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.Where(match).ToList()) c.done = true;
        }

        static bool Waiting(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.time < c.waitUntil;
                case CustomYieldInstruction y: return y.keepWaiting;
                case Coroutine inner: return !inner.done;
                case AsyncOperation op: return !op.isDone;
                default: return false;
            }
        }

        static void Resume(Coroutine c)
        {
            if (!c.owner || !c.owner.go.activeInHierarchy) { c.done = true; return; }
            if (c.waitFor != null && Waiting(c)) return;
            c.waitFor = null;
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        // Unity's serializer rules: what a field copy (Instantiate) and a new object's defaults take.
        static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "DOTween" || t.Assembly.GetName().Name == "Plugins";
        static readonly Type[] bases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(object), typeof(ValueType) };

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && !bases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !IsEngineType(t)) continue;
                    if (IsEngineType(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
                }
        }

        static bool Serializable(Type t)
        {
            // Nested collections such as int[][] or List<List<int>> count as serializable here,
            // though Unity does not serialize them.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static void InitSerialized(object target, int depth = 0)
        {
            if (depth > 7 || IsEngineType(target.GetType())) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var t = f.FieldType;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
                if (!t.IsArray && t != typeof(string) && !(v is IList)) InitSerialized(v, depth + 1);
                f.SetValue(target, v);
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return value;
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x => x.Target is Object t && map.TryGetValue(t, out var nt)
                        ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
            }
            var type = value.GetType();
            if (type.IsValueType) return value;
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return IsEngineType(type) ? value : null;
            var clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                var so = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, so, new Dictionary<Object, Object>());
                so.name = original.name + "(Clone)";
                return so;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject result = null;
            Defer(() =>
            {
                result = CloneTree(source.tr, map);
                result.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                if (parent != null) result.tr.SetParent(parent, worldStays && position == null);
                if (position != null) result.tr.position = position.Value;
                if (rotation != null) result.tr.rotation = rotation.Value;
                foreach (var b in result.GetComponentsInChildren<Behaviour>(true)) deferred.Add(b);
            });
            return original is GameObject ? result : map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.gameObject.layer, tag = src.gameObject.tag };
            go.active = src.gameObject.active;
            if (src is RectTransform rt)
            {
                go.AddComponent<RectTransform>();
                CopyFields(rt, go.tr, map);
            }
            go.tr.localPosition = src.localPosition;
            go.tr.localRotation = src.localRotation;
            go.tr.localScale = src.localScale;
            map[src.gameObject] = go;
            map[src] = go.tr;
            foreach (var c in src.gameObject.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).EnabledFlag = b.EnabledFlag;
                go.Attach(copy);
                if (copy is Behaviour cb) behaviours.Add(cb);
                map[c] = copy;
            }
            foreach (var child in src.children)
            {
                var cg = CloneTree(child, map);
                cg.tr.parentTr = go.tr;
                go.tr.children.Add(cg.tr);
            }
            return go;
        }
    }
}
