// Stand-in for the DOTween library (DG.Tweening), which no registry serves here: the tweens that
// the game's scripts start, each animating its value over the frames of the stand-in loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public class Tween
    {
        internal Object target;
        internal float delay, duration, elapsed;
        internal bool from, relative;
        // Called once the delay is over; gives the setter of the value at a fraction of the way.
        internal Func<Tween, Action<float>> begin;
        Action<float> set;

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween From(bool isRelative)
        {
            from = true;
            relative = isRelative;
            return this;
        }

        // One frame on; false once done or the target is gone.
        internal bool Step(float dt)
        {
            if (!target)
                return false;
            if ((delay -= dt) > 0)
                return true;
            set ??= begin(this);
            elapsed += dt;
            set(Math.Min(elapsed / duration, 1));
            return elapsed < duration;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMoveX(this Transform t, float endValue, float duration) => Play(t, duration, tween =>
        {
            float start = t.localPosition.x;
            return p => t.localPosition = new Vector3(start + (endValue - start) * p, t.localPosition.y, t.localPosition.z);
        });

        public static Tween DOBlendableColor(this Material m, Color endValue, float duration) => Play(m, duration, tween =>
        {
            Color start = tween.from ? (tween.relative ? m.color + endValue : endValue) : m.color;
            Color end = tween.from ? m.color : endValue;
            return p => m.color = Color.Lerp(start, end, p);
        });

        static Tween Play(Object target, float duration, Func<Tween, Action<float>> begin)
        {
            if (!TweenRunner.instance)
                TweenRunner.instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            var tween = new Tween { target = target, duration = duration, begin = begin };
            TweenRunner.instance.tweens.Add(tween);
            return tween;
        }
    }

    // Steps every tween once a frame.
    class TweenRunner : MonoBehaviour
    {
        internal static TweenRunner instance;
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update() => tweens.RemoveAll(t => !t.Step(Time.deltaTime));
    }
}
