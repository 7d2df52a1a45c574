// Stand-in for Beautiful Dissolves (BeautifulDissolves.Dissolve): a dissolve runs its progress from 0 to 1 (a reverse
// dissolve back to 0) over Time seconds; the dissolve amount Value (0 shown, 1 dissolved) follows dissolveCurve at that
// progress (the progress itself while the curve has no keys) and is written to the "_DissolveAmount" float of the
// material of the object's Renderer or UI Graphic.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BeautifulDissolves
{
    public class Dissolve : MonoBehaviour
    {
        /// <summary>Seconds a dissolve or reverse dissolve takes.</summary>
        public float Time = 1f;
        public AnimationCurve dissolveCurve = new AnimationCurve();
        [SerializeField] protected bool m_IsUIElement;

        [SerializeField] private float m_Value;
        private float _progress;
        private Coroutine _running;

        /// <summary>Dissolve amount: 0 fully shown, 1 fully dissolved. Setting it stops a running dissolve.</summary>
        public float Value
        {
            get { return m_Value; }
            set
            {
                m_Value = _progress = Mathf.Clamp01(value);
                if (_running != null)
                    StopCoroutine(_running);
                Apply();
            }
        }

        /// <summary>Shown at once, with no dissolve running.</summary>
        public void ShowImmediately()
        {
            Value = 0f;
        }

        public void TriggerDissolve()
        {
            Run(1f);
        }

        public void TriggerReverseDissolve()
        {
            Run(0f);
        }

        private void Run(float target)
        {
            if (_running != null)
                StopCoroutine(_running);
            _running = StartCoroutine(Progress(target));
        }

        // A coroutine (subclasses have Update methods of their own), on unscaled time so UI dissolves also run while the
        // game is paused.
        private IEnumerator Progress(float target)
        {
            while (_progress != target)
            {
                yield return null;
                float step = Time > 0f ? UnityEngine.Time.unscaledDeltaTime / Time : 1f;
                _progress = Mathf.MoveTowards(_progress, target, step);
                m_Value = dissolveCurve != null && dissolveCurve.keys.Length > 0 ? dissolveCurve.Evaluate(_progress) : _progress;
                Apply();
            }
            _running = null;
        }

        private void Apply()
        {
            var renderer = GetComponent<Renderer>();
            var graphic = GetComponent<Graphic>();
            var material = renderer != null ? renderer.material : graphic != null ? graphic.material : null;
            if (material != null)
                material.SetFloat("_DissolveAmount", m_Value);
        }
    }
}
