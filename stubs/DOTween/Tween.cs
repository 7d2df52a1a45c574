// Stand-in for DOTween (DG.Tweening): the tween base, moved over the stand-in clock by DOTween's runner.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool isUnscaled;
        internal bool started;
        internal bool active = true;
        internal bool isSequenced;
        internal Ease ease = Ease.Unset;
        internal AnimationCurve easeCurve;
        internal object target;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        // Seconds of the tween played so far.
        public float fullPosition
        {
            get { return elapsed; }
        }

        // Sets the tween at time t from its start (clamped to its duration), firing its callbacks.
        internal void Goto(float t)
        {
            if (!active) return;
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed = Math.Min(t, duration);
            try
            {
                Apply(duration > 0 ? elapsed / duration : 1f);
            }
            catch (Exception e)
            {
                // Like DOTween's safe mode: a tween whose target is gone is killed with a warning.
                Debug.LogWarning("DOTween: tween killed, its target failed: " + e.Message);
                Kill();
                return;
            }
            Call(onUpdate);
            if (t >= duration && active)
            {
                Call(onComplete);
                Kill();
            }
        }

        // A callback that throws is logged, as Unity logs a script's exception, and the tween goes on,
        // so one failing callback does not stop the tweens after it.
        private static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Engine.Exceptions.Add(e); Debug.LogException(e); }
        }

        internal float Eased(float t)
        {
            return easeCurve != null ? easeCurve.Evaluate(t) : EaseMath.Evaluate(ease, t);
        }

        protected virtual void Begin()
        {
        }

        protected abstract void Apply(float t);

        internal virtual void OnKill()
        {
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete)
            {
                Complete();
                if (!active) return;
            }
            active = false;
            OnKill();
        }

        public void Complete()
        {
            if (active) Goto(duration);
        }

        // Tweens play from their creation and nothing pauses them, so there is nothing to resume.
        public Tween Play()
        {
            return this;
        }
    }

    public class Tweener : Tween
    {
        protected override void Apply(float t)
        {
        }
    }

    // A tweener that moves a value read by a getter and written by a setter.
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly Core.DOGetter<T> _getter;
        private readonly Core.DOSetter<T> _setter;
        private readonly T _endValue;
        private readonly Func<T, T, float, T> _lerp;
        private T _startValue;

        public TweenerCore(Core.DOGetter<T> getter, Core.DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
            this.duration = duration;
        }

        protected override void Begin()
        {
            _startValue = _getter();
        }

        protected override void Apply(float t)
        {
            var unityTarget = target as UnityEngine.Object;
            if (target != null && unityTarget == null) throw new InvalidOperationException("tween target destroyed");
            _setter(t >= 1f ? _endValue : _lerp(_startValue, _endValue, Eased(t)));
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
