// Stand-in for DoozyUI's UIElement: a named UI element that shows (activates) and hides (deactivates after its out animation).
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName = "";

        // Seconds the out animation lasts before a hidden element is deactivated (real time, as UI animates while paused).
        public float outAnimationsTime = 0.5f;

        // Whether a hidden element's object is deactivated (its scripts stop); off, it stays active.
        public bool disableWhenHidden = true;

        private bool _justInit;
        private Coroutine _hiding;

        public bool isVisible { get; private set; }

        // Raised as the element starts to show (the inspector wires a panel's show to it).
        public UnityEvent OnInAnimationsStart = new UnityEvent();

        // Raised as the element starts to hide.
        public UnityEvent OnOutAnimationsStart = new UnityEvent();

        // Animation settings: only drawn by Doozy, held here.
        public bool SetMoveAnimationsEnabled { get; set; }

        public bool SetFadeAnimationsEnabled { get; set; }

        public UIAnimator.MoveDetails SetMoveInFrom { get; set; }

        public UIAnimator.MoveDetails SetMoveOutTo { get; set; }

        private void Awake()
        {
            isVisible = true;
            _justInit = true;
        }

        // A just-initialized element changes instantly unless ignoreJustInit is true.
        public void Show(bool instantAction = false, bool ignoreJustInit = true)
        {
            _justInit = false;
            if (_hiding != null) StopCoroutine(_hiding);
            _hiding = null;
            isVisible = true;
            gameObject.SetActive(true);
            OnInAnimationsStart.Invoke();
            UIManager.RaiseElementShow(this);
        }

        public void Hide(bool instantAction = false, bool ignoreJustInit = true)
        {
            bool instant = instantAction || _justInit && !ignoreJustInit || !gameObject.activeInHierarchy;
            _justInit = false;
            if (_hiding != null) StopCoroutine(_hiding);
            _hiding = null;
            isVisible = false;
            OnOutAnimationsStart.Invoke();
            if (instant) { if (disableWhenHidden) gameObject.SetActive(false); }
            else _hiding = StartCoroutine(DeactivateAfterOutAnimations());
            UIManager.RaiseElementHide(this);
        }

        private IEnumerator DeactivateAfterOutAnimations()
        {
            yield return new WaitForSecondsRealtime(outAnimationsTime);
            _hiding = null;
            if (disableWhenHidden) gameObject.SetActive(false);
        }
    }
}
