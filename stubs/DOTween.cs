// Stand-in for DOTween (DG.Tweening), the tweening library: real tweens of transforms and UI colours,
// run each frame by an updater component that the library makes for itself. Only what the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>The easing curves the game names.</summary>
    public enum Ease { Linear, InQuad, OutQuad, InCubic, OutCubic, InBack, OutBack }

    /// <summary>Restart jumps back to the start at each loop; Yoyo plays every other loop backwards.</summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Something that plays over time: a Tweener (one value) or a Sequence (tweens on a timeline).
    /// It starts on the first update after it is made; its start value is read then.
    /// </summary>
    public abstract class Tween
    {
        internal float duration;          // one loop, in seconds
        internal int loops = 1;           // -1: endless
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;           // SetUpdate(true): runs on Time.unscaledDeltaTime
        internal bool autoKill = true;
        internal TweenCallback onComplete;
        internal float elapsed;
        internal bool started, completed, nested;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        // Summed frame times fall a hair short of round numbers; this much short counts as done.
        internal const float Slack = 1e-4f;

        /// <summary>Puts the tween at time t of its whole run (loops included).</summary>
        internal void GoTo(float t)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            if (duration <= 0f)
            {
                Render(1f, 0f);
                return;
            }
            int loop = (int)(t / duration);
            float inLoop = t - loop * duration;
            if (loops >= 0 && loop >= loops)
            {
                loop = loops - 1;
                inLoop = duration;
            }
            float p = inLoop / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                p = 1f - p;
            float eased = EaseCurves.Evaluate(ease, p);
            Render(eased, eased * duration);
        }

        internal virtual void Startup() { }

        /// <summary>Shows the tween at an eased fraction of one loop (also given as time in the loop).</summary>
        internal abstract void Render(float fraction, float time);

        /// <summary>False once an object the tween changes has been destroyed.</summary>
        internal abstract bool TargetsAlive();

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>A tween of one value of one target, from its value at start to the end value.</summary>
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        internal override void Startup() { startup(); }
        internal override void Render(float fraction, float time) { apply(fraction); }
        internal override bool TargetsAlive() { return target != null; }
    }

    /// <summary>Tweens placed on one timeline: Append puts a tween after the others, Join beside the last one.</summary>
    public class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenRunner.Add(this);
        }

        public Sequence Append(Tween t) { return Place(t, duration); }
        public Sequence Join(Tween t) { return Place(t, lastStart); }

        Sequence Place(Tween t, float at)
        {
            if (t == null || t.nested) return this;
            t.nested = true;
            TweenRunner.Remove(t);
            if (t.loops < 0) t.loops = 1;
            children.Add(t);
            starts.Add(at);
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Render(float fraction, float time)
        {
            for (int i = 0; i < children.Count; i++)
            {
                Tween child = children[i];
                if (!child.started && time < starts[i]) continue;
                float full = child.FullDuration;
                bool done = time - starts[i] >= full - Slack;
                child.GoTo(done ? full : Math.Clamp(time - starts[i], 0f, full));
                if (!child.completed && done)
                {
                    child.completed = true;
                    Call(child.onComplete);
                }
            }
        }

        internal override bool TargetsAlive()
        {
            foreach (Tween child in children)
                if (!child.TargetsAlive()) return false;
            return true;
        }
    }

    /// <summary>The library's entry point.</summary>
    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    /// <summary>The chained settings: each returns the tween it was called on.</summary>
    public static class TweenSettings
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>loops -1 plays for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

        /// <summary>false keeps a finished tween alive (at its end).</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    /// <summary>The DO* shortcuts on transforms and UI graphics.</summary>
    public static class TweenShortcuts
    {
        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(tr, duration, () => from = tr.position,
                p => tr.position = ValueLerp.Between(from, endValue, p, snapping));
        }

        public static Tweener DOMoveY(this Transform tr, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(tr, duration, () => from = tr.position.y, p =>
            {
                Vector3 pos = tr.position;
                pos.y = ValueLerp.Between(from, endValue, p, snapping);
                tr.position = pos;
            });
        }

        public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(tr, duration, () => from = tr.localPosition,
                p => tr.localPosition = ValueLerp.Between(from, endValue, p, snapping));
        }

        /// <summary>Moves by an offset, added to whatever else moves the transform meanwhile.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform tr, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = Vector3.zero;
            return new Tweener(tr, duration, () => applied = Vector3.zero, p =>
            {
                Vector3 now = ValueLerp.Between(Vector3.zero, byValue, p, snapping);
                tr.localPosition = tr.localPosition + (now - applied);
                applied = now;
            });
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.one;
            return new Tweener(tr, duration, () => from = tr.localScale,
                p => tr.localScale = ValueLerp.Between(from, endValue, p, false));
        }

        public static Tweener DOScale(this Transform tr, float endValue, float duration)
        {
            return tr.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Turns to the given world Euler angles the short way.</summary>
        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            Quaternion to = Quaternion.Euler(endValue);
            return new Tweener(tr, duration, () => from = tr.rotation,
                p => tr.rotation = p >= 1f ? to : Quaternion.Slerp(from, to, p));
        }

        /// <summary>Turns to the given local Euler angles the short way.</summary>
        public static Tweener DOLocalRotate(this Transform tr, Vector3 endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            Quaternion to = Quaternion.Euler(endValue);
            return new Tweener(tr, duration, () => from = tr.localRotation,
                p => tr.localRotation = p >= 1f ? to : Quaternion.Slerp(from, to, p));
        }

        /// <summary>Fades the colour's alpha (Image, Text).</summary>
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            float from = 1f;
            return new Tweener(g, duration, () => from = g.color.a, p =>
            {
                Color c = g.color;
                c.a = ValueLerp.Between(from, endValue, p, false);
                g.color = c;
            });
        }
    }

    /// <summary>The live tweens, and the updater object that runs them.</summary>
    internal static class TweenRunner
    {
        static readonly List<Tween> live = new List<Tween>();
        static TweenUpdater updater;

        static TweenRunner()
        {
            Engine.OnReset += () =>
            {
                live.Clear();
                updater = null;
            };
        }

        internal static void Add(Tween t)
        {
            live.Add(t);
            if (updater == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<TweenUpdater>();
            }
        }

        internal static void Remove(Tween t) { live.Remove(t); }

        /// <summary>One frame for every live tween; tweens made meanwhile start next frame.</summary>
        internal static void Tick()
        {
            foreach (Tween t in live.ToArray())
            {
                if (t.completed || !live.Contains(t)) continue;
                if (!t.TargetsAlive())
                {
                    live.Remove(t);
                    continue;
                }
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float full = t.FullDuration;
                bool done = t.elapsed >= full - Tween.Slack;
                try { t.GoTo(done ? full : t.elapsed); }
                catch (Exception e) { Debug.LogException(e); }
                if (!done) continue;
                t.completed = true;
                if (t.autoKill) live.Remove(t);
                Tween.Call(t.onComplete);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The component, on an object DOTween makes and keeps across scenes, that runs the tweens each frame.</summary>
    public class TweenUpdater : MonoBehaviour
    {
        void Update() { TweenRunner.Tick(); }
    }

    /// <summary>The easing curves: progress 0..1 to eased progress (Back overshoots).</summary>
    public static class EaseCurves
    {
        const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2f - p);
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: { float q = p - 1f; return q * q * q + 1f; }
                case Ease.InBack: return p * p * ((Overshoot + 1f) * p - Overshoot);
                case Ease.OutBack: { float q = p - 1f; return q * q * ((Overshoot + 1f) * q + Overshoot) + 1f; }
                default: return p;
            }
        }
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>Values between a start and an end, for the tweened types, whole numbers when snapping.</summary>
    public static class ValueLerp
    {
        public static float Between(float from, float to, float p, bool snapping)
        {
            float v = from + (to - from) * p;
            return snapping ? MathF.Round(v) : v;
        }

        public static Vector3 Between(Vector3 from, Vector3 to, float p, bool snapping)
        {
            return new Vector3(Between(from.x, to.x, p, snapping), Between(from.y, to.y, p, snapping), Between(from.z, to.z, p, snapping));
        }
    }
}
