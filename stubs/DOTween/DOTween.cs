// Stand-in for the DOTween tween engine (DG.Tweening), not the plug-in itself: a small tween runner with
// only the members the scripts call. Tweens start on their first frame (start values are read then), advance
// on scaled time (Time.deltaTime), use DOTween's default ease (OutQuad), run their callbacks, and end
// silently when their target (or, for DOTween.To, the object owning the getter) has been destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using Obj = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();
    /// <summary>
    /// Incremental, which DOTween's LoopType also has, is missing here, so only Restart and Yoyo
    /// loops exist.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// Only Fast exists here, while DOTween's RotateMode also offers FastBeyond360, WorldAxisAdd
    /// and LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public abstract class Tween
    {
        internal Obj target;
        internal bool hasTarget, started, ended, inSeq, relative;
        internal int loops = 1;
        internal LoopType loopType;
        internal float elapsed;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal abstract float Span { get; }
        internal abstract void Startup();
        internal abstract void Apply(float p);
        internal bool Gone => hasTarget && target == null;

        public float Duration(bool includeLoops = true) => !includeLoops ? Span : loops < 0 ? float.PositiveInfinity : Span * loops;

        public void Kill(bool complete = false)
        {
            if (ended) return;
            if (complete && loops >= 0) Goto(Duration());
            ended = true;
        }

        // Moves to time t (loops included), firing OnStart the first time and OnComplete at the end.
        internal void Goto(float t)
        {
            if (!started) { started = true; Startup(); onStart?.Invoke(); }
            float d = Span, total = Duration();
            elapsed = Math.Min(t, total);
            bool fin = d <= 0 || elapsed >= total, yoyo = loopType == LoopType.Yoyo;
            float p = yoyo && fin && loops % 2 == 0 ? 0 : d;
            if (!fin) { int k = (int)(elapsed / d); p = elapsed - k * d; if (yoyo && k % 2 == 1) p = d - p; }
            Apply(p);
            onUpdate?.Invoke();
            if (fin && !ended) { ended = true; onComplete?.Invoke(); }
        }
    }

    public class Tweener : Tween
    {
        float span;
        Action start;
        Action<float> apply;
        internal override float Span => span;
        internal override void Startup() => start();
        /// <summary>
        /// Every tween eases with OutQuad, x*(2-x). There is no SetEase here, unlike DOTween, so
        /// the ease cannot be changed.
        /// </summary>
        internal override void Apply(float p) { float x = span > 0 ? p / span : 1; apply(x * (2 - x)); }

        // end(start, value, relative) gives the end value once the start is known.
        internal static Tweener Make<T>(DOGetter<T> get, DOSetter<T> set, T value, float dur, Func<T, T, float, T> lerp, Func<T, T, bool, T> end, Obj target = null)
        {
            var t = new Tweener { span = dur };
            t.target = (object)target != null ? target : get.Target as Obj;
            t.hasTarget = (object)t.target != null;
            T a = default, b = default;
            t.start = () => { a = get(); b = end(a, value, t.relative); };
            t.apply = f => set(lerp(a, b, f));
            DOTweenRunner.Add(t);
            return t;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float end, last, lastP;
        internal override float Span => end;
        internal override void Startup() { }

        // Children start when the playhead first reaches them; only those whose own time changes are
        // moved, in playing order (reversed when the playhead goes back).
        internal override void Apply(float p)
        {
            bool back = p < lastP;
            lastP = p;
            for (int n = items.Count, i = 0; i < n; i++)
            {
                var it = items[back ? n - 1 - i : i];
                var c = it.Value;
                float lt = Math.Min(Math.Max(0, p - it.Key), c.Duration());
                if (c.Gone || (c.started ? lt == c.elapsed : p < it.Key)) continue;
                c.Goto(lt);
            }
        }

        public Sequence Append(Tween t) => Insert(end, t);
        public Sequence Join(Tween t) => Insert(last, t);
        public Sequence Insert(float atPosition, Tween t)
        {
            t.inSeq = true;
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            last = atPosition;
            end = Math.Max(end, atPosition + t.Duration());
            return this;
        }
    }

    public static class DOTween
    {
        /// <summary>
        /// All three arguments are ignored and nothing happens, unlike DOTween.Init, which sets up
        /// the engine and applies the recycling, safe mode and log settings. Tweens here work
        /// without it.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        public static Sequence Sequence() { var s = new Sequence(); DOTweenRunner.Add(s); return s; }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f, (a, v, r) => r ? a + v : v);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Tweener.Make(getter, setter, endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * f), (a, v, r) => r ? a + v : v);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) => V(getter, setter, endValue, duration);

        internal static Tweener V(DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 value, float dur, Obj target = null, Func<Vector3, Vector3, bool, Vector3> end = null) =>
            Tweener.Make(get, set, value, dur, (a, b, f) => a + (b - a) * f, end ?? ((a, v, r) => r ? a + v : v), target);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.V(() => target.position, v => target.position = v, endValue, duration, target);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            DOTween.V(() => target.position, v => { var c = target.position; c.x = v.x; target.position = c; }, new Vector3(endValue, 0, 0), duration, target);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            DOTween.V(() => target.position, v => { var c = target.position; c.y = v.y; target.position = c; }, new Vector3(0, endValue, 0), duration, target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOTween.V(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, target);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            DOTween.V(() => target.localScale, v => { var c = target.localScale; c.y = v.y; target.localScale = c; }, new Vector3(0, endValue, 0), duration, target);

        // Fast mode: each euler angle takes the short way round.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.V(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, target, (a, v, r) => r ? a + v : a + Short(v - a));

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration) =>
            DOTween.V(() => target.eulerAngles, v => target.eulerAngles = v, towards, duration, target, (a, v, r) =>
            {
                var d = v - target.position;
                return d.x == 0 && d.y == 0 && d.z == 0 ? a : a + Short(Quaternion.LookRotation(d).eulerAngles - a);
            });

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration) =>
            Tweener.Make(() => target.fieldOfView, v => target.fieldOfView = v, endValue, duration, (a, b, f) => a + (b - a) * f, (a, v, r) => r ? a + v : v, target);

        public static int DOKill(this Component target, bool complete = false) => DOTweenRunner.Kill(target, complete);

        static Vector3 Short(Vector3 d) => new Vector3(W(d.x), W(d.y), W(d.z));
        static float W(float f) => (f % 360 + 540) % 360 - 180;
    }

    // Hidden runner: one object kept across scene loads, made again on next use if destroyed.
    internal class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner inst;
        static readonly List<Tween> live = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (inst == null)
            {
                live.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<DOTweenRunner>();
            }
            live.Add(t);
        }

        internal static int Kill(Obj target, bool complete)
        {
            int n = 0;
            foreach (var t in live.ToArray())
                if (!t.ended && !t.inSeq && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in live.ToArray())
                if (t.Gone) t.ended = true;
                else if (!t.ended && !t.inSeq) t.Goto(t.elapsed + dt);
            live.RemoveAll(t => t.ended || t.inSeq);
        }
    }
}
