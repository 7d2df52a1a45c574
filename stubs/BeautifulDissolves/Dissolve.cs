// Stand-in for Beautiful Dissolves (BeautifulDissolves.Dissolve): drives the dissolve amount Value (0 shown, 1 dissolved) over Time seconds.
using UnityEngine;

namespace BeautifulDissolves
{
    public class Dissolve : MonoBehaviour
    {
        /// <summary>Seconds a dissolve or reverse dissolve takes.</summary>
        public float Time = 1f;
        public AnimationCurve dissolveCurve;
        [SerializeField] protected bool m_IsUIElement;

        [SerializeField] private float m_Value;
        private float _target;
        private bool _running;

        /// <summary>Dissolve amount: 0 fully shown, 1 fully dissolved. Setting it stops a running dissolve.</summary>
        public float Value
        {
            get { return m_Value; }
            set
            {
                m_Value = Mathf.Clamp01(value);
                _running = false;
            }
        }

        /// <summary>Shown at once, with no dissolve running.</summary>
        public void ShowImmediately()
        {
            Value = 0f;
        }

        public void TriggerDissolve()
        {
            _target = 1f;
            _running = true;
        }

        public void TriggerReverseDissolve()
        {
            _target = 0f;
            _running = true;
        }

        // Unscaled time, so UI dissolves also run while the game is paused.
        private void Update()
        {
            if (!_running)
                return;
            float step = Time > 0f ? UnityEngine.Time.unscaledDeltaTime / Time : 1f;
            m_Value = Mathf.MoveTowards(m_Value, _target, step);
            if (m_Value == _target)
                _running = false;
        }
    }
}
