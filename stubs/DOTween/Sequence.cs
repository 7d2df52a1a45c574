// Stand-in for DOTween (DG.Tweening): a sequence that runs its tweens and intervals one after another.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            tween.isSequenced = true;
            _items.Add(new KeyValuePair<float, Tween>(duration, tween));
            duration += tween.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        protected override void Apply(float t)
        {
            float time = elapsed;
            foreach (var item in _items.ToArray())
            {
                if (!active) return;
                // At the sequence's end every tween is at its end (the sum of durations may round below it).
                if (time >= item.Key && item.Value.active) item.Value.Goto(time >= duration ? float.MaxValue : time - item.Key);
            }
        }

        internal override void OnKill()
        {
            foreach (var item in _items) item.Value.Kill();
        }
    }
}
