// Stand-in for DOTween (DG.Tweening): tween creation and the hidden runner that advances tweens each frame.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static DOTweenRunner _runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * t)));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (_runner == null)
            {
                // A fresh world (first use or after Engine.Reset()): tweens of the old one are dropped.
                Tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenRunner>();
            }
            Tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            Tweens.Remove(tween);
        }

        /// <summary>
        /// Moves each active tween that no sequence owns by this frame's scaled or unscaled delta.
        /// This stub has no delays, loops, pausing or global time scale, all of which DOTween
        /// applies.
        /// </summary>
        internal static void Update()
        {
            foreach (var tween in Tweens.ToArray())
            {
                if (tween.active && !tween.isSequenced)
                    tween.Goto(tween.elapsed + (tween.isUnscaled ? Time.unscaledDeltaTime : Time.deltaTime));
            }
            Tweens.RemoveAll(t => !t.active);
        }
    }

    internal class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }
}
