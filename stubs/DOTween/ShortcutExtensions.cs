// Stand-in for DOTween (DG.Tweening): the Transform shortcuts and the target controls
// (DOPlayForward, DOPlayBackwards) that src/ calls.
using System;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return k => target.localPosition = from + (endValue - from) * k;
            });
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                float from = target.localPosition.x;
                return k => { Vector3 p = target.localPosition; p.x = from + (endValue - from) * k; target.localPosition = p; };
            });
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                float from = target.localPosition.y;
                return k => { Vector3 p = target.localPosition; p.y = from + (endValue - from) * k; target.localPosition = p; };
            });
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return k => target.localScale = from + (endValue - from) * k;
            });
        }

        /// Shakes the local position around where it starts, the swings fading out, and ends there.
        /// vibrato is swings per second; randomness (0..180 degrees) how far each swing turns from
        /// straight back; snapping rounds to whole units.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            Tweener t = Make(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                Vector3[] points = ShakePlugin.Waypoints(duration, strength, vibrato, randomness, snapping);
                return k => target.localPosition = from + ShakePlugin.Evaluate(points, k);
            });
            t.ease = Ease.Linear;
            return t;
        }

        /// Plays forwards the target's tweens (those not in a sequence); returns how many.
        public static int DOPlayForward(this Component target)
        {
            int n = 0;
            foreach (Tween t in DOTween.OfTarget(target)) if (t.PlayForward()) n++;
            return n;
        }
        /// Plays backwards, to their start, the target's tweens; returns how many.
        public static int DOPlayBackwards(this Component target)
        {
            int n = 0;
            foreach (Tween t in DOTween.OfTarget(target)) if (t.PlayBackwards()) n++;
            return n;
        }

        static Tweener Make(Transform target, float duration, Func<Action<float>> setup)
        {
            return DOTween.Register(new Tweener(target, duration, setup));
        }
    }
}
