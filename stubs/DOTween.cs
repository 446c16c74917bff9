// Stand-in for DOTween (DG.Tweening): the tweens the scripts start (DOScale, DOLocalMoveY, SetEase,
// onComplete). They run over scaled time from the engine's frame, ease, and call onComplete at the end; a
// tween whose target is destroyed stops without it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four eases exist in this stub, while DOTween defines many more, such as InSine or
    /// OutElastic.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad, OutBack }

    public class Tween
    {
        static List<Tween> _running = new List<Tween>();

        public TweenCallback onComplete;
        internal Ease _ease = Ease.OutQuad;
        internal Transform _target;
        internal float _duration;
        internal float _elapsed;
        internal Action _begin;
        internal Action<float> _apply;

        internal static Tween Start(Transform target, float duration, Action begin, Action<float> apply)
        {
            Tween t = new Tweener { _target = target, _duration = duration, _begin = begin, _apply = apply };
            _running.Add(t);
            return t;
        }

        internal static void Reset() { _running = new List<Tween>(); }

        internal static void UpdateAll(float dt)
        {
            foreach (Tween t in _running.ToArray())
            {
                if (t._target == null) { _running.Remove(t); continue; }
                if (t._begin != null) { t._begin(); t._begin = null; }
                t._elapsed += dt;
                float p = t._duration <= 0 ? 1 : Mathf.Clamp01(t._elapsed / t._duration);
                t._apply(Eased(t._ease, p));
                if (p < 1) continue;
                _running.Remove(t);
                if (t.onComplete != null) Runtime.Run(() => t.onComplete());
            }
        }

        static float Eased(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutBack:
                    float q = p - 1;
                    return 1 + q * q * (2.70158f * q + 1.70158f);
                // Any ease besides Linear and OutBack, Unset included, falls to OutQuad here;
                // DOTween computes each of its eases separately.
                default: return 1 - (1 - p) * (1 - p);
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t._ease = ease; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return (Tweener)Tween.Start(target, duration, () => from = target.localScale,
                p => target.localScale = from + (endValue - from) * p);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return (Tweener)Tween.Start(target, duration, () => from = target.localPosition.y, p =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(v.x, from + (endValue - from) * p, v.z);
            });
        }
    }
}
