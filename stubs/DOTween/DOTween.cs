// Stands in for DOTween (DG.Tweening): the DOTween entry points and the loop that steps every tween once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static int lastFrame;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(null, () => getter(), v => setter(v), endValue, duration,
                (a, b, k) => (int)Math.Round(a + (b - a) * (double)k));
        }

        static DOTween()
        {
            Engine.afterUpdate += Update;
        }

        internal static void Add(Tween t)
        {
            DropAfterReset();
            active.Add(t);
        }

        // Engine.Reset puts the frame count back to 0: tweens of the earlier run (targetless ones too) go with it.
        static void DropAfterReset()
        {
            if (Time.frameCount < lastFrame)
            {
                foreach (Tween t in active) t.killed = true;
                active.Clear();
            }
            lastFrame = Time.frameCount;
        }

        static void Update()
        {
            DropAfterReset();
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.nested) continue;
                Step(t, t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            active.RemoveAll(t => t.killed || t.nested);
        }

        // One tween's step; a destroyed target stops it silently, a fault in it is logged and stops only it.
        internal static bool Step(Tween t, float dt)
        {
            if (t.TargetDestroyed())
            {
                t.killed = true;
                return true;
            }
            try
            {
                return t.Advance(dt);
            }
            catch (Exception e)
            {
                t.killed = true;
                Engine.LogException(e);
                return true;
            }
        }

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in active)
            {
                if (!t.killed && ReferenceEquals(t.target, target)) { t.Kill(); n++; }
            }
            return n;
        }
    }
}
