// Stand-in for DoozyUI's UIButton: a clickable button that runs its OnClick and shows its listed elements.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DoozyUI
{
    public class UIButton : MonoBehaviour, IPointerClickHandler
    {
        // Names of the UIElements shown on click.
        public List<string> showElements = new List<string>();

        // Seconds the click animation lasts.
        public float onClickAnimationsDuration = 0.2f;

        public UnityEvent OnClick = new UnityEvent();

        private bool _clicksDisabled;

        public float GetOnClickAnimationsDuration
        {
            get { return onClickAnimationsDuration; }
        }

        public void EnableButtonClicks()
        {
            _clicksDisabled = false;
        }

        public void DisableButtonClicks()
        {
            _clicksDisabled = true;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_clicksDisabled || !isActiveAndEnabled) return;
            OnClick.Invoke();
            foreach (var elementName in showElements.ToArray()) UIManager.ShowUiElement(elementName);
        }
    }
}
