/*
 * Highlights one element of a horizontal layout at a time. It moves this RectTransform's pivot to
 * the element's centre, brings the anchored position to zero and enlarges that element.
 * UpdateElements, called in Start, collects the active children and gives each a
 * UILayoutSwitchElement that does the scaling. Select moves between elements, either instantly or
 * with a tween, and SwitchNext and SwitchPrevious step by one. The arrow keys trigger the same
 * steps. Element widths assume the layout splits this rect's width evenly, with the layout's
 * spacing between elements.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UILayoutSwitcher : MonoBehaviour
{
    public HorizontalLayoutGroup Layout;

    #region Animation


    public float SelectedScale;
    [Header("Animation")]
    public float TransitionTime;
    public Ease TransitionEase;

    private Tweener _transitionTweener;
    #endregion

    private int _currentElementIndex;
    private List<UILayoutSwitchElement> _elements = new List<UILayoutSwitchElement>();
    private RectTransform _cachedRectTransform;

    private float elementWidth
    {
        get
        {
            if (!_elements.Any())
                return 0;

            float spacing = Layout.spacing * (_elements.Count - 1);
            // Example: width 1000, spacing 20 and 3 elements give (1000 - 40) / 3 = 320.
            return (width - spacing) / _elements.Count;
        }
    }

    public int currentElementIndex
    {
        get { return _currentElementIndex; }
        // Keeps the index within the collected elements; values below 0 become 0.
        set { _currentElementIndex = Mathf.Clamp(value, 0, _elements.Count - 1); }
    }

    public UILayoutSwitchElement currentElement
    {
        get { return _elements.ElementAtOrDefault(currentElementIndex); }
    }

    void Start()
    {
        UpdateElements();
    }

    #region Debug
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            SwitchPrevious();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            SwitchNext();
        }
    }
    #endregion

    public void UpdateElements()
    {
        _elements = new List<UILayoutSwitchElement>();
        foreach (Transform child in Layout.transform)
        {
            // Only children whose own active flag is set are collected.
            if (!child.gameObject.activeSelf)
                continue;

            _elements.Add(child.gameObject.AddComponent<UILayoutSwitchElement>());
        }
    }

    public void Select(int index, bool animated = true)
    {
        // Indices out of range are ignored, so stepping past either end does not wrap around.
        if (index < 0 || index >= _elements.Count)
            return;

        cachedRectTransform.SetPivot(GetPivot(index));
        if (!animated)
        {
            cachedRectTransform.anchoredPosition = Vector2.zero;
            // The old element is reset before the index changes. If the index is unchanged, the
            // same element is reset and then enlarged again, ending at SelectedScale.
            GetElement(currentElementIndex).ResetScale();
            currentElementIndex = index;
            GetElement(currentElementIndex).SetScale(SelectedScale);
        }
        else
        {
            // Killing the running transition stops two tweens from driving anchoredPosition at
            // once.
            if(_transitionTweener != null)
                _transitionTweener.Kill();

            _transitionTweener = DOTween.To(   () => cachedRectTransform.anchoredPosition,
                                          p => cachedRectTransform.anchoredPosition = p,
                                                Vector2.zero,
                                                TransitionTime)
                                        .SetEase(TransitionEase);

            GetElement(currentElementIndex).ResetScale(TransitionTime, TransitionEase);
            currentElementIndex = index;
            GetElement(currentElementIndex).SetScale(SelectedScale, TransitionTime, TransitionEase);
        }
    }

    public void SwitchNext()
    {
        Select(currentElementIndex + 1);
    }

    public void SwitchPrevious()
    {
        Select(currentElementIndex - 1);
    }

    float width
    {
        get
        {
            // sizeDelta.x equals the rect's width only when the horizontal anchors coincide.
            return cachedRectTransform.sizeDelta.x;
        }
    }

    UILayoutSwitchElement GetElement(int index)
    {
        // The index is clamped, so a stale current index never reads past the list.
        index = Mathf.Clamp(index, 0, _elements.Count - 1);
        return _elements.ElementAtOrDefault(index);
    }

    Vector2 GetPivot(int elementIndex)
    {
        float spacing = Layout.spacing;
        // This is the element's centre as a fraction of the width. With the 320-wide example and
        // spacing 20, index 0 gives 160/1000 = 0.16, index 1 gives (320 + 20 + 160)/1000 = 0.5,
        // and index 2 gives 0.84.
        float pivotX = (elementWidth * elementIndex + spacing * elementIndex + elementWidth / 2) / width;
        return new Vector2(pivotX, cachedRectTransform.pivot.y);
    }

    RectTransform cachedRectTransform
    {
        get
        {
            if (_cachedRectTransform == null)
            {
                _cachedRectTransform = transform as RectTransform;
            }

            return _cachedRectTransform;
        }
    }
}
