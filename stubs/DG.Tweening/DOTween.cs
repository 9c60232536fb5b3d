// Replacement for the DOTween tween library: tweens, sequences and the shortcuts the game calls, driven by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InOutCirc, Flash, OutQuad }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { LocalAxisAdd }

    /// <summary>
    /// Keeps the running (top-level) tweens and advances them once a frame through a hidden
    /// driver object.
    /// </summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        public static void Init() => EnsureDriver();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        public static bool IsTweening(object target)
        {
            foreach (var t in tweens)
                if (t.active && ReferenceEquals(t.target, target))
                    return true;
            return false;
        }

        internal static void Add(Tween t)
        {
            EnsureDriver();
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static void KillTarget(object target)
        {
            foreach (var t in tweens.ToArray())
                if (ReferenceEquals(t.target, target))
                    t.KillTween();
        }

        internal static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
                t.Update(dt * t.timeScale);
        }

        internal static void Clear(DOTweenComponent from)
        {
            if (!ReferenceEquals(from, driver))
                return;
            foreach (var t in tweens)
                t.active = false;
            tweens.Clear();
        }

        static void EnsureDriver()
        {
            if (driver != null)
                return;
            var go = new GameObject("[DOTween]");
            driver = go.AddComponent<DOTweenComponent>();
        }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return 1f - (1f - p) * (1f - p);
                case Ease.InOutCirc:
                    if (p < 0.5f)
                        return (1f - (float)Math.Sqrt(1f - 4f * p * p)) / 2f;
                    float q = 2f - 2f * p;
                    return ((float)Math.Sqrt(1f - q * q) + 1f) / 2f;
                default:
                    return p;
            }
        }
    }

    /// <summary>The frame driver: lives on the "[DOTween]" object.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Tick();

        void OnDestroy() => DOTween.Clear(this);
    }

    /// <summary>
    /// Base of tweeners and sequences. The timeline of a tween is its delay, then its loops;
    /// position counts the time after the delay over all loops.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Sequence parent;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal float delayElapsed;
        internal float position;

        /// <summary>Length of one loop.</summary>
        internal abstract float Duration { get; }

        /// <summary>Captures the start values, once, when the tween actually starts.</summary>
        internal abstract void Startup();

        /// <summary>Shows the state at eased progress p (0..1) of one loop.</summary>
        internal abstract void Render(float p);

        /// <summary>Loops to play: a nested endless tween counts as one loop.</summary>
        internal int LoopCount => parent != null && loops < 0 ? 1 : loops;

        /// <summary>Delay plus all loops: the room a tween takes in a sequence.</summary>
        internal float FullDuration => delay + Duration * LoopCount;

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal bool IsComplete => LoopCount >= 0 && position >= Duration * LoopCount;

        /// <summary>Advances a top-level tween by dt seconds of its own time.</summary>
        internal void Update(float dt)
        {
            if (!active || !playing)
                return;
            if (TargetGone)
            {
                KillTween();
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                    return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            MoveTo(position + dt);
            if (active && IsComplete)
            {
                active = false;
                DOTween.Remove(this);
                if (onComplete != null)
                    onComplete();
            }
        }

        /// <summary>Moves to a time after the delay, playing through any loop ends on the way.</summary>
        internal void MoveTo(float to)
        {
            float d = Duration;
            int n = LoopCount;
            if (n >= 0)
                to = Math.Min(to, d * n);
            if (d <= 0f)
            {
                position = to;
                Render(1f);
                return;
            }
            int from = LoopOf(position, n, d);
            int last = LoopOf(to, n, d);
            for (int k = from; k < last; k++)
            {
                RenderLoop(k, d);
                if (loopType == LoopType.Restart)
                    Render(0f);
            }
            RenderLoop(last, to - last * d);
            position = to;
        }

        static int LoopOf(float t, int n, float d)
        {
            int k = (int)(t / d);
            return n >= 0 && k >= n ? n - 1 : k;
        }

        void RenderLoop(int k, float local)
        {
            float d = Duration;
            float lt = Math.Min(local, d);
            if (loopType == LoopType.Yoyo && k % 2 == 1)
                lt = d - lt;
            Render(DOTween.Evaluate(ease, lt / d));
        }

        internal void KillTween()
        {
            if (!active || parent != null)
                return;
            active = false;
            DOTween.Remove(this);
        }

        internal void RestartTween()
        {
            if (!active || parent != null)
                return;
            if (started)
                Render(0f);
            position = 0f;
            delayElapsed = 0f;
            playing = true;
        }
    }

    /// <summary>Tweens one value of a target from its start value to an end value.</summary>
    public class Tweener : Tween
    {
        readonly float duration;
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal override float Duration => duration;

        internal override void Startup() => startup();

        internal override void Render(float p) => apply(p);
    }

    /// <summary>
    /// A timeline of tweens and callbacks. Nested tweens are driven only by the sequence: each
    /// starts (captures its start values) when the sequence first reaches it.
    /// </summary>
    public class Sequence : Tween
    {
        class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public float last;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float duration;
        float lastStart;
        float current;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float Duration => duration;

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Join(Tween t) => Insert(lastStart, t);

        public Sequence Insert(float atTime, Tween t)
        {
            DOTween.Remove(t);
            t.parent = this;
            items.Add(new Item { start = atTime, tween = t });
            lastStart = atTime;
            duration = Math.Max(duration, atTime + t.FullDuration);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { start = duration, callback = callback });
            lastStart = duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        internal override void Startup() { }

        internal override void Render(float p)
        {
            float time = p * duration;
            bool forward = time >= current;
            current = time;
            if (forward)
            {
                for (int i = 0; i < items.Count; i++)
                    Step(items[i], time, true);
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                    Step(items[i], time, false);
            }
        }

        static void Step(Item it, float time, bool forward)
        {
            if (it.tween == null)
            {
                if (forward && !it.fired && time >= it.start)
                {
                    it.fired = true;
                    it.callback();
                }
                else if (!forward && time <= it.start)
                {
                    it.fired = false;
                }
                return;
            }
            Tween t = it.tween;
            if (t.TargetGone)
                return;
            float full = t.FullDuration;
            float ct = Math.Max(0f, Math.Min(time - it.start, full));
            if (!t.started)
            {
                if (!forward || ct <= t.delay)
                {
                    it.last = ct;
                    return;
                }
                t.started = true;
                t.Startup();
            }
            if (ct == it.last)
                return;
            t.MoveTo(Math.Max(0f, ct - t.delay));
            bool ended = forward && ct >= full && it.last < full;
            it.last = ct;
            if (ended && t.onComplete != null)
                t.onComplete();
        }
    }

    /// <summary>Control members and chain setters; the controls do nothing on a null tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// The complete argument is ignored in this stub, so the tween is only killed; DOTween's
        /// Kill(true) first sends the tween to its end and fires its completion callback.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
                t.KillTween();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
                t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null)
                t.playing = true;
            return t;
        }

        public static void Restart(this Tween t)
        {
            if (t != null)
                t.RestartTween();
        }

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing;

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback callback) where T : Tween
        {
            t.onComplete = callback;
            return t;
        }
    }

    /// <summary>The shortcut tweens on engine components.</summary>
    public static class ShortcutExtensions
    {
        // ---- Transform: scale ----

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(t, duration, () => from = t.localScale,
                p => t.localScale = from + (endValue - from) * p);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            To(t, duration, endValue, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z));

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            To(t, duration, endValue, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z));

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(t, duration, () => from = t.localScale, p =>
            {
                // Swings round the start value, dying out towards the end; swings back past
                // the start are scaled by the elasticity.
                float f = (1f - p) * (float)Math.Sin(p * Math.PI * Math.Max(1, vibrato));
                if (f < 0f)
                    f *= elasticity;
                t.localScale = from + punch * f;
            }).SetEase(Ease.Linear);
        }

        // ---- Transform: local position ----

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(t, duration, () => from = t.localPosition,
                p => t.localPosition = from + (endValue - from) * p);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            To(t, duration, endValue, () => t.localPosition.x,
                x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z));

        /// <summary>
        /// The snapping argument is ignored in this stub; in DOTween, true rounds the tweened
        /// values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            To(t, duration, endValue, () => t.localPosition.y,
                y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z));

        /// <summary>
        /// The snapping argument is ignored in this stub; in DOTween, true rounds the shaken
        /// position to whole numbers.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false)
        {
            // A path of n offsets from the start and back: each step points about half a turn
            // (give or take the randomness) from the previous one and is weaker than it.
            int n = Math.Max(2, (int)(vibrato * duration));
            var path = new Vector3[n + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                double r = angle * Math.PI / 180.0;
                path[i] = new Vector3((float)Math.Cos(r), (float)Math.Sin(r), 0f) * (strength * (n - i) / n);
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
            Vector3 from = Vector3.zero;
            return new Tweener(t, duration, () => from = t.localPosition, p =>
            {
                float x = p * n;
                int i = Math.Min((int)x, n - 1);
                t.localPosition = from + path[i] + (path[i + 1] - path[i]) * (x - i);
            }).SetEase(Ease.Linear);
        }

        // ---- Transform: rotation ----

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = Quaternion.identity;
            return new Tweener(t, duration, () => start = t.localRotation,
                p => t.localRotation = start * Quaternion.Euler(endValue * p));
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode)
        {
            // Adds only the change since the last step, so other rotations can run alongside.
            float done = 0f;
            return new Tweener(t, duration, () => done = 0f, p =>
            {
                t.localRotation = t.localRotation * Quaternion.Euler(byValue * (p - done));
                done = p;
            });
        }

        // ---- Colours and fades ----

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            Color from = Color.white;
            return new Tweener(r, duration, () => from = r.color, p => r.color = Lerp(from, endValue, p));
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            Color from = Color.white;
            return new Tweener(g, duration, () => from = g.color, p => g.color = Lerp(from, endValue, p));
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            To(r, duration, endValue, () => r.color.a, a => r.color = WithAlpha(r.color, a));

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            To(g, duration, endValue, () => g.color.a, a => g.color = WithAlpha(g.color, a));

        // ---- Audio ----

        public static Tweener DOFade(this AudioSource s, float endValue, float duration) =>
            To(s, duration, endValue, () => s.volume, v => s.volume = v);

        public static Tweener DOPitch(this AudioSource s, float endValue, float duration) =>
            To(s, duration, endValue, () => s.pitch, v => s.pitch = v);

        // ---- Killing by target ----

        public static void DOKill(this Component c, bool complete = false) => DOTween.KillTarget(c);

        // ---- Helpers ----

        /// <summary>A tween of one float, read from the target when it starts.</summary>
        static Tweener To(Component target, float duration, float endValue, Func<float> get, Action<float> set)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = get(), p => set(Lerp(from, endValue, p)));
        }

        static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        static float Lerp(float a, float b, float p) => a + (b - a) * p;

        static Color Lerp(Color a, Color b, float p) =>
            new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));
    }
}
