// Stand-in for DOTween (DG.Tweening): DOTween, Tween, Tweener, Sequence, TweenCallback and the
// settings calls (SetEase, SetAutoKill, OnComplete, Pause), written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// The tween engine: every live tween, advanced each frame by the hidden "[DOTween]" object.
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        public static Sequence Sequence() { return Register(new Sequence()); }

        internal static T Register<T>(T t) where T : Tween
        {
            // Engine.Reset() drops every object without destroying it: a driver no longer in the
            // world means a fresh start, so the old world's tweens go with it.
            if (driver == null || !Engine.AllObjects().Contains(driver.gameObject))
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }
        internal static void Unregister(Tween t) { tweens.Remove(t); }
        internal static int Count() { return tweens.Count(t => !t.killed); }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToList()) if (!t.killed) t.Advance(dt);
            tweens.RemoveAll(t => t.killed);
        }

        /// Tweens made on that target and not nested in a sequence.
        internal static List<Tween> OfTarget(object target)
        {
            return tweens.Where(t => !t.killed && t.target != null && ReferenceEquals(t.target, target)).ToList();
        }
    }

    /// A timeline from 0 to duration, played forwards or backwards on scaled time.
    public abstract class Tween
    {
        internal Object target;
        internal float duration, position;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, backwards, started, complete, killed;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float time);

        /// Moves to a time on the timeline, fires OnComplete once on reaching the end.
        internal void Goto(float time)
        {
            if (!started) { started = true; Startup(); }
            position = time;
            Apply(time);
            if (time < duration) { complete = false; return; }
            if (complete) return;
            complete = true;
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal void Advance(float dt)
        {
            if (!playing) return;
            if (!ReferenceEquals(target, null) && target == null) { killed = true; return; }
            float time = position + (backwards ? -dt : dt);
            // a sum of frame times can fall a hair short of the end
            Goto(time >= duration - 1e-5f ? duration : time <= 1e-5f ? 0 : time);
            if (killed) return;
            if (backwards ? position <= 0 : position >= duration)
            {
                playing = false;
                if (!backwards && autoKill) killed = true;
            }
        }

        internal bool PlayForward()
        {
            if (started && position >= duration) return false;
            backwards = false; playing = true;
            return true;
        }
        internal bool PlayBackwards()
        {
            if (position <= 0) return false;
            backwards = true; playing = true;
            return true;
        }
    }

    /// Tweens one value of a target from where it is when the tween starts.
    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> set;

        /// setup reads the start value and returns the setter for an eased fraction 0..1.
        internal Tweener(Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target; this.duration = Mathf.Max(0, duration); this.setup = setup;
        }
        internal override void Startup() { set = setup(); }
        internal override void Apply(float time)
        {
            if (!ReferenceEquals(target, null) && target == null) return;
            set(Easing.Evaluate(ease, duration > 0 ? time / duration : 1));
        }
    }

    /// Tweens and intervals laid one after another; nested tweens are driven by the sequence.
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            if (t == null || t.killed) return this;
            DOTween.Unregister(t);
            t.playing = true; t.backwards = false;
            items.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.duration;
            return this;
        }
        public Sequence AppendInterval(float interval)
        {
            duration += Mathf.Max(0, interval);
            return this;
        }

        internal override void Startup() { }
        internal override void Apply(float time)
        {
            time = duration > 0 ? Easing.Evaluate(ease, time / duration) * duration : time;
            // in timeline order going forwards, the reverse going backwards, so that each nested
            // tween starts from where the earlier ones left the target
            var order = backwards ? Enumerable.Reverse(items) : items;
            foreach (var item in order.ToList())
            {
                Tween t = item.Value;
                float local = time >= duration ? t.duration : Mathf.Clamp(time - item.Key, 0, t.duration);
                if (!t.started && time < item.Key) continue;
                if (t.started && local == t.position) continue;
                t.Goto(local);
            }
        }
    }

    /// The settings and controls called on a tween; each returns the tween for chaining.
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }
}
