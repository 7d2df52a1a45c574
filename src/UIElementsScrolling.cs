/*
 * Scrolls a row of RectTransforms by moving their container (the UIMovingElement on the same
 * object) to the chosen element's offset, and tracks the choice in CurrentIndex. SwitchToElement
 * tweens over MoveDuration and calls the callback when the move is done. Index -1 or index Length
 * wraps around: the end element moves to the opposite side of the sibling order, the container
 * snaps, the tween runs, and then the order is restored. SetElementWithoutAnimation jumps to an
 * element without a tween. The wrap offsets use the first element's width for every slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using thelab.mvc;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(UIMovingElement))]
public class UIElementsScrolling : View<App>
{
    /// <summary>
    /// Filled lazily by RectCashed and MoverCashed, so GetComponent runs only on first access.
    /// </summary>
    private RectTransform _rectCashed;
    private UIMovingElement _moverCashed;
    
    public string ScrollSoundName = "UI-Scroll";
    public RectTransform[] ScrollingElements;
    public float MoveDuration;

    public RectTransform RectCashed
    {
        get
        {
            if (_rectCashed == null)
                _rectCashed = GetComponent<RectTransform>();
            
            return _rectCashed;
        }
    }

    public UIMovingElement MoverCashed
    {
        get
        {
            if (_moverCashed == null)
                _moverCashed = GetComponent<UIMovingElement>();
            
            return _moverCashed;
        }
    }

    /// <summary>
    /// Only active elements, ordered by their place in the hierarchy rather than by array order.
    /// </summary>
    public RectTransform[] ActiveScrollingElements => ScrollingElements.Where(s => s.gameObject.activeSelf).OrderBy(s=>s.transform.GetSiblingIndex()).ToArray();
    
    public int CurrentIndex { get; set; }

    /// <summary>
    /// Indexes ScrollingElements, not ActiveScrollingElements.
    /// </summary>
    public RectTransform CurrentElement => ScrollingElements[CurrentIndex];

    public virtual void SwitchToElement(int index, Action callback, bool isSoundPlaying = true)
    {
        // Indices below -1 cause no move: the callback runs at once and no sound plays.
        if (index < -1)
        {
            callback.Invoke();
            return;
        }
        else if (index == -1)
        {
            // Wrap backward: -1 plus Length, so with 4 elements the index becomes 3 and the tween
            // targets ScrollingElements[2]. ReturnToFirst then puts the first element back and
            // snaps the container to the last slot.
            index += ScrollingElements.Length;
            SwitchFirstToLast();
            var element = ScrollingElements[index-1];
            CurrentIndex = index;
            MoverCashed.MoveTo(new Vector2(-element.anchoredPosition.x + element.sizeDelta.x*element.pivot.x, element.anchoredPosition.y + element.sizeDelta.y * element.pivot.y), MoveDuration, () =>
            {
                ReturnToFirst();
                callback.Invoke();
            }, 0f);
        }
        else if (index == ScrollingElements.Length)
        {
            // Wrap forward: Length becomes 0 and the tween targets ScrollingElements[1].
            // ReturnToLast then puts the last element back at the end and snaps the container to
            // 0.
            index -= ScrollingElements.Length;
            SwitchLastToFirst();
            var element = ScrollingElements[index+1];
            CurrentIndex = index;
            MoverCashed.MoveTo(new Vector2(-element.anchoredPosition.x + element.sizeDelta.x * element.pivot.x, element.anchoredPosition.y + element.sizeDelta.y * element.pivot.y), MoveDuration, () =>
            {
                ReturnToLast();
                callback.Invoke();
            }, 0f);   
        }
        else
        {
            var element = ScrollingElements[index];
            CurrentIndex = index;
            // The target x is the negated element x plus width times pivot x; for example, an
            // element at x 600 with width 300 and pivot 0.5 gives -450. Indices above Length are
            // not range-checked, so ScrollingElements[index] throws for them.
            MoverCashed.MoveTo(new Vector2(-element.anchoredPosition.x + element.sizeDelta.x * element.pivot.x, element.anchoredPosition.y + element.sizeDelta.y * element.pivot.y), MoveDuration, callback.Invoke, 0f);    
        }
        
        // The sound plays as soon as the move starts, not when it ends.
        if (isSoundPlaying)
            UIAnimator.PlaySound(ScrollSoundName, UIManager.isSoundOn);
    }

    public void SwitchLastToFirst()
    {
        ScrollingElements.LastOrDefault().transform.SetAsFirstSibling();
        MoverCashed.RectCashed.anchoredPosition = new Vector2(0, 0);
    }

    public void ReinitializeScrollingElements(IEnumerable<RectTransform> elements)
    {
        ScrollingElements = elements.ToArray();
    }

    public void InitToFirst()
    {
        SetElementWithoutAnimation(0);
    }

    public void ReturnToFirst()
    {
        ScrollingElements.FirstOrDefault().transform.SetAsFirstSibling();
        // Offset of the last slot: with width 300 and 4 elements, the container sits at x -900.
        MoverCashed.RectCashed.anchoredPosition = new Vector2(-ScrollingElements[0].sizeDelta.x*(ScrollingElements.Length-1), 0);
    }

    public void SwitchFirstToLast()
    {
        ScrollingElements.FirstOrDefault().transform.SetAsLastSibling();
        MoverCashed.RectCashed.anchoredPosition = new Vector2(-ScrollingElements[0].sizeDelta.x*(ScrollingElements.Length-1), 0);
    }
    
    public void ReturnToLast()
    {
        ScrollingElements.LastOrDefault().transform.SetAsLastSibling();
        MoverCashed.RectCashed.anchoredPosition = new Vector2(0, 0);
    }

    public void SetElementWithoutAnimation(int index)
    {
        // Out-of-range indices are ignored and leave CurrentIndex unchanged.
        if (index < 0 || index > ScrollingElements.Length - 1)
            return;
        
        var element = ScrollingElements[index];
        CurrentIndex = index;
        MoverCashed.RectCashed.anchoredPosition = new Vector2(-element.anchoredPosition.x + element.sizeDelta.x * element.pivot.x, element.anchoredPosition.y + element.sizeDelta.y * element.pivot.y);
    }

    public void SetNextElement(Action callback)
    {
        SwitchToElement(CurrentIndex + 1, callback);
    }

    public void SetPrevElement(Action callback)
    {
        SwitchToElement(CurrentIndex - 1, callback);
    }

    /// <summary>
    /// Clamped at the ends rather than wrapping, unlike SetNextElement and SetPrevElement.
    /// </summary>
    public RectTransform NextElement => ScrollingElements[CurrentIndex < ScrollingElements.Length - 1 ? CurrentIndex + 1 : CurrentIndex ];
    public RectTransform PreviousElement => ScrollingElements[CurrentIndex > 0 ? CurrentIndex - 1 : CurrentIndex ];

    public void InitializeItems()
    {
        
    }

    /// <summary>
    /// Only Order.Back hides every element except the current one; any other order shows them all.
    /// </summary>
    public void DisableWithout(Order order)
    {
        for (var i = 0; i < ScrollingElements.Length; i++)
        {
            if (i != CurrentIndex && order == Order.Back)
            {
                ScrollingElements[i].gameObject.SetActive(false);
            }
            else
            {
                ScrollingElements[i].gameObject.SetActive(true);
            }
        }
    }
}
