// Stands in for DOTween (DG.Tweening): the tween types, their settings and the per-frame stepping.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum Ease { Linear, OutQuad, InCubic, InOutQuad }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, started, killed, nested;
        internal TweenCallback onComplete, onUpdate, onStepComplete;

        protected Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        public void Kill()
        {
            killed = true;
        }

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal virtual void Startup() { }
        internal virtual void Apply(float k, int loop) { }

        void Goto(float u, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) u = 1f - u;
            Apply(Evaluate(ease, u), loop);
        }

        // Advances the tween by dt seconds; true once it is finished or killed.
        internal virtual bool Advance(float dt)
        {
            if (!started)
            {
                if (delay > 0)
                {
                    delay -= dt;
                    if (delay > 0) return false;
                    dt = -delay;
                    delay = 0;
                }
                started = true;
                Startup();
            }
            position += dt;
            while (position >= duration)
            {
                position -= duration;
                completedLoops++;
                Goto(1f, completedLoops - 1);
                if (loops >= 0 && completedLoops >= loops)
                {
                    Finish();
                    return true;
                }
                Fire(onStepComplete);
                if (killed) return true;
            }
            Goto(position / duration, completedLoops);
            Fire(onUpdate);
            return killed;
        }

        void Finish()
        {
            Fire(onUpdate);
            Fire(onStepComplete);
            Fire(onComplete);
            killed = true;
        }

        static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Engine.LogException(e); }
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                default: return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(object target, float duration) : base(target, duration) { }

        /// <summary>
        /// The newDuration argument is ignored, unlike DOTween, which takes a value above zero as
        /// the tween's new duration.
        /// </summary>
        public Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            SetStart(newStartValue);
            return this;
        }

        internal abstract void SetStart(object value);
    }

    internal class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        protected T start;
        bool startSet;

        public TweenerCore(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.lerp = lerp;
        }

        internal override void SetStart(object value)
        {
            start = (T)value;
            startSet = true;
            setter(start);
        }

        internal override void Startup()
        {
            if (!startSet) start = getter();
        }

        internal override void Apply(float k, int loop)
        {
            setter(lerp(start, end, k));
        }
    }

    // Random offsets around the value read at start, shrinking to nothing by the end of each loop.
    internal sealed class ShakeTweener : TweenerCore<Vector3>
    {
        readonly Transform t;
        readonly float strength;
        readonly int steps;
        Vector3[] points;
        int pointsLoop = -1;

        public ShakeTweener(Transform t, float duration, float strength, int vibrato)
            : base(t, () => t.localScale, v => t.localScale = v, Vector3.zero, duration, null)
        {
            this.t = t;
            this.strength = strength;
            steps = Math.Max(2, (int)(vibrato * duration));
            ease = Ease.Linear;
        }

        internal override void Apply(float k, int loop)
        {
            if (pointsLoop != loop)
            {
                pointsLoop = loop;
                points = new Vector3[steps + 1];
                for (int i = 1; i < steps; i++)
                {
                    float s = strength * (1f - (float)i / steps);
                    points[i] = new Vector3(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s));
                }
            }
            float f = Mathf.Clamp01(k) * steps;
            int n = Math.Min((int)f, steps - 1);
            Vector3 a = points[n], b = points[n + 1];
            float w = f - n;
            t.localScale = new Vector3(start.x + a.x + (b.x - a.x) * w, start.y + a.y + (b.y - a.y) * w, start.z + a.z + (b.z - a.z) * w);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() : base(null, 0) { }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            return this;
        }

        /// <summary>
        /// This stepping reads no delay, loops, ease or callbacks of the sequence itself, so
        /// SetDelay, SetLoops, SetEase, OnUpdate and OnComplete on a Sequence have no effect here,
        /// unlike DOTween, where a sequence honours them like any tween.
        /// </summary>
        internal override bool Advance(float dt)
        {
            float from = position;
            position += dt;
            bool done = true;
            foreach (KeyValuePair<float, Tween> item in items)
            {
                Tween c = item.Value;
                if (c.killed) continue;
                if (position < item.Key) { done = false; continue; }
                if (!DOTween.Step(c, position - Math.Max(from, item.Key))) done = false;
            }
            killed = done;
            return done;
        }
    }
}
