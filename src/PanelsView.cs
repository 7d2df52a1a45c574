using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows and hides the panels on PanelsModel's events and keeps the top bar and its currency in
/// step. The panels live in the additively loaded UI scenes, so they are looked up when needed.
/// </summary>
public class PanelsView : thelab.mvc.View<App>
{
    public enum PanelsAnimation
    {
        Show,
        Hide
    }

    public enum PanelsOrder
    {
        Next,
        Previous
    }

    public Canvas Canvas;
    public RectTransform CanvasRect;
    public Camera UICamera;

    private PanelView _currentPanel;
    private UITopWidget _topWidget;

    public override void Awake()
    {
        base.Awake();

        app.model.Panels.OnShowPanelEvent += ShowPanel;
        app.model.Panels.OnHidePanelEvent += HidePanel;
        app.model.Panels.OnHidePanelsWithout += HidePanelsWithout;
        app.model.Panels.OnHideAllPanels += HideAllPanels;
        app.model.Panels.OnShowTopBar += ShowTopBar;
        app.model.Panels.OnHideTopBar += HideTopBar;
    }

    /// <summary>
    /// The panels of the loaded scenes. DoozyUI turns a hidden panel's object off, so inactive
    /// objects are searched too.
    /// </summary>
    private IEnumerable<PanelView> Panels
    {
        get { return Resources.FindObjectsOfTypeAll<PanelView>(); }
    }

    /// <summary>
    /// The top bar of the loaded UI scene; it is looked up again after that scene is replaced.
    /// </summary>
    private UITopWidget TopWidget
    {
        get
        {
            if (_topWidget == null)
                _topWidget = FindObjectOfType<UITopWidget>();

            return _topWidget;
        }
    }

    /// <summary>
    /// The panel shown last through PanelsModel.
    /// </summary>
    public PanelView GetCurrentPanel()
    {
        return _currentPanel;
    }

    public T GetPanel<T>() where T : PanelView
    {
        return Panels.OfType<T>().FirstOrDefault();
    }

    private PanelView GetPanel(Type panelType)
    {
        return Panels.FirstOrDefault(p => panelType.IsInstanceOfType(p));
    }

    private void ShowPanel(Type panelType)
    {
        var panel = GetPanel(panelType);
        _currentPanel = panel;

        panel.Show();
        panel.OnPanelShow();
        panel.OnPanelShowAfterAnimation();
    }

    /// <summary>
    /// Only a visible panel is hidden, so OnPanelHide records in the history just the panels that
    /// were on screen.
    /// </summary>
    private void Hide(PanelView panel)
    {
        if (!panel.isVisible)
            return;

        panel.Hide();
        panel.OnPanelHide();
        panel.OnPanelHideAfterAnimation();
    }

    private void HidePanel(Type panelType)
    {
        Hide(GetPanel(panelType));
    }

    private void HidePanelsWithout(Type panelType)
    {
        foreach (var panel in Panels.Where(p => !panelType.IsInstanceOfType(p)).ToList())
            Hide(panel);
    }

    private void HideAllPanels()
    {
        foreach (var panel in Panels.ToList())
            Hide(panel);
    }

    private void ShowTopBar(TopWidgetElement element)
    {
        TopWidget.Show(element);
    }

    /// <summary>
    /// A level's HUD scene has no top bar to hide.
    /// </summary>
    private void HideTopBar()
    {
        if (TopWidget != null)
            TopWidget.Hide();
    }

    public void InitializeCoins(bool animated)
    {
        var coins = app.model.Data.Currency.GetCoins();

        if (animated)
            TopWidget.CoinsText.SetWithAnimation(coins);
        else
            TopWidget.CoinsText.SetWithoutAnimation(coins);
    }

    public void InitializeCurrencyWithoutDragon()
    {
        InitializeCoins(false);
        TopWidget.CrystalsWidget.UpdateAllCrystalsWithoutAnimation();
    }

    public void InitializeCurrencyWithDragon()
    {
        InitializeCurrencyWithoutDragon();
        TopWidget.DragonProgress.UpdateView();
    }

}
