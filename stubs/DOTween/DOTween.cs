// Stand-in for DOTween: tweens of float and Vector3 values, ticked each frame in simulated time by a hidden behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only Linear and OutQuad, while DOTween offers many more ease types; OutQuad is
    /// computed here as p*(2-p).
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public abstract class Tweener
    {
        internal object target;
        internal float duration, delay, elapsed;
        Ease ease = Ease.OutQuad;
        bool autoKill = true, playing = true, complete;
        TweenCallback onUpdate, onComplete;

        public Tweener SetEase(Ease value) { ease = value; return this; }
        public Tweener SetDelay(float value) { delay = value; return this; }
        public Tweener SetTarget(object value) { target = value; return this; }
        public Tweener SetAutoKill(bool value) { autoKill = value; return this; }
        public Tweener OnUpdate(TweenCallback value) { onUpdate = value; return this; }
        public Tweener OnComplete(TweenCallback value) { onComplete = value; return this; }
        public abstract Tweener ChangeValues(object startValue, object endValue);

        public void Restart()
        {
            elapsed = 0;
            complete = false;
            playing = true;
            if (!DOTween.tweens.Contains(this)) DOTween.Add(this);
        }
        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Kill() { DOTween.tweens.Remove(this); }

        internal void Tick(float dt)
        {
            if (!playing || complete) return;
            elapsed += dt;
            if (elapsed < delay) return;
            float p = duration <= 0 ? 1 : Mathf.Min(1, (elapsed - delay) / duration);
            Apply(ease == Ease.Linear ? p : p * (2 - p));
            if (onUpdate != null) onUpdate();
            if (p < 1) return;
            complete = true;
            if (autoKill) Kill();
            if (onComplete != null) onComplete();
        }

        protected abstract void Apply(float p);
    }

    class Tweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        T start, end;
        bool started;

        public Tweener(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        // The values convert to the tween's type, as the caller's C# would convert them (an int end for a float tween).
        public override Tweener ChangeValues(object startValue, object endValue)
        {
            start = startValue is T s ? s : (T)Convert.ChangeType(startValue, typeof(T));
            end = endValue is T e ? e : (T)Convert.ChangeType(endValue, typeof(T));
            started = true;
            return this;
        }

        // The start value is read when the tween first runs, after its delay.
        protected override void Apply(float p)
        {
            if (!started)
            {
                start = getter();
                started = true;
            }
            setter(lerp(start, end, p));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        static DOTweenComponent runner;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new Tweener<Vector3>(getter, setter, endValue, duration, Vector3.Lerp));
        }

        internal static Tweener Add(Tweener t)
        {
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        /// <summary>
        /// This stub gives an empty list when no tween has the target, where DOTween returns null.
        /// </summary>
        public static List<Tweener> TweensByTarget(object target)
        {
            return tweens.Where(t => Equals(t.target, target)).ToList();
        }

        public static void Kill(object target)
        {
            tweens.RemoveAll(t => Equals(t.target, target));
        }

        internal static void Tick(float dt)
        {
            foreach (var t in tweens.ToList()) t.Tick(dt);
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Tick(Time.deltaTime); }
    }
}
