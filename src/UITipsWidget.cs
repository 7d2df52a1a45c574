/*
 * Tips carousel that steps through elements with buttons or horizontal swipes and ignores any step
 * that comes within ClickInterval seconds of the last one.
 */
using UnityEngine;

public class UITipsWidget : UIWidget
{
    public UIElementsScrolling Scrolling;

    [Header("Параметры пролистывания")] public float ClickInterval;

    private float _prevClickTime;

    public void OnNextBtnHandler()
    {
        // For example, with ClickInterval 0.5 and the last step at 3.0 seconds, input before 3.5
        // seconds is dropped.
        if (Time.time < _prevClickTime + ClickInterval)
        {
            return;
        }

        Scrolling.SetNextElement(() => { });
        _prevClickTime = Time.time;
    }

    public void OnPrevBtnHandler()
    {
        if (Time.time < _prevClickTime + ClickInterval)
        {
            return;
        }

        Scrolling.SetPrevElement(() => { });
        _prevClickTime = Time.time;
    }

    public void OnShowingHandler()
    {
        // Each show must be paired with a hide, or the swipe handler gets subscribed more than
        // once.
        Lean.Touch.LeanTouch.OnFingerSwipe += OnFingerSwipeHandler;
    }

    public void OnHiddingHandler()
    {
        Lean.Touch.LeanTouch.OnFingerSwipe -= OnFingerSwipeHandler;
    }

    private void OnFingerSwipeHandler(Lean.Touch.LeanFinger obj)
    {
        // Leftward or zero horizontal swipes go to the next tip, and rightward swipes go to the
        // previous one.
        if (obj.SwipeDelta.x <= 0)
        {
            OnNextBtnHandler();
        }
        else
        {
            OnPrevBtnHandler();
        }
    }
}
