/*
 * Shop panel that shows one shop widget at a time, chosen by the scroller's current index. Buttons
 * and swipes step the index without wrapping, and UpdateWidgets makes only the matching widget
 * visible and copies its name to the header. Showing the panel resets it to the first element,
 * re-initializes every widget and requests billing products. Swipe listening starts in the showing
 * handler and stops in the hiding handler.
 */
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using ObreMex.SuperInvoke;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopMenuPanel : PanelView
{
    public Text Header;

    public UIElementsScrolling Scrolling;

    [Header("Параметры пролистывания")]
    public float ClickInterval;

    private float _prevClickTime;

    private UIShopWidget _currentWidget;

    private List<UIShopWidget> _shopWidgets = new List<UIShopWidget>();

    public override void Awake()
    {
        base.Awake();
        // Widgets are matched to scrolling elements by position, so widget i belongs to element i.
        _shopWidgets = Scrolling.ScrollingElements.Select(e => e.GetComponent<UIShopWidget>()).ToList();
    }

    #region Buttons Handlers

    public void OnNextBtnHandler()
    {
        // Next and previous share one timestamp: with ClickInterval 0.5 and a step at 10.0, any
        // step before 10.5 is ignored. The time is stored only when a step is actually taken.
        if (Time.time < _prevClickTime + ClickInterval)
            return;
        if (Scrolling.CurrentIndex == Scrolling.ScrollingElements.Count() - 1) return;
        Scrolling.SetNextElement(() => { });
        _prevClickTime = Time.time;
        UpdateWidgets();
    }

    public void OnPrevBtnHandler()
    {
        if (Time.time < _prevClickTime + ClickInterval)
            return;
        if (Scrolling.CurrentIndex == 0) return;
        Scrolling.SetPrevElement(() => { });
        _prevClickTime = Time.time;
        UpdateWidgets();
    }

    public override void OnPanelShow()
    {
        base.OnPanelShow();
        Scrolling.SetElementWithoutAnimation(0);
        InitializeWidgets();
        app.controller.Platform.Purchases.RequestBillingProducts();
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.shop_enter.ToString());
    }

    public void OnShowingHandler()
    {
        LeanTouch.OnFingerSwipe += OnFingerSwipeHandler;
    }

    public void OnHiddingHandler()
    {
        LeanTouch.OnFingerSwipe -= OnFingerSwipeHandler;
    }

    private void OnFingerSwipeHandler(LeanFinger obj)
    {
        if (obj.SwipeDelta.x <= 0)
            OnNextBtnHandler();
        else
            OnPrevBtnHandler();
    }

    public void OnBackBtnHandler()
    {
        var prevPanel = app.model.Panels.GetPreviousPanel(this);

        prevPanel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);

        app.controller.Panels.MoveOnToPanel(prevPanel);
    }

    public override void Initialize()
    {
    }

    public void InitializeWidgets()
    {
        foreach (var widget in _shopWidgets)
        {
            widget.Initialize();
        }
        Scrolling.SetElementWithoutAnimation(0);
        UpdateWidgets();
    }


    private void UpdateWidgets()
    {
        // An index past the end of the widget list leaves no current widget; the header then shows
        // a placeholder and every widget is hidden.
        _currentWidget = _shopWidgets.Count <= Scrolling.CurrentIndex ? null : _shopWidgets[Scrolling.CurrentIndex];
        Header.text = _currentWidget == null ? "???" : _currentWidget.Name;
        foreach (var uiShopWidget in _shopWidgets)
        {
            uiShopWidget.SetVisible(uiShopWidget == _currentWidget);
        }
    }

    #endregion

    public void MoveToAds()
    {
        // Jumps straight to the element at index 2, with no animation and no click throttle.
        Scrolling.SetElementWithoutAnimation(2);
        UpdateWidgets();
    }


}
