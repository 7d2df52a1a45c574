/*
 * Dragon browsing panel. The previewed dragon is held in _choosedDragon and is changed by the next
 * and previous buttons or a horizontal swipe. Each change is pushed to the preview, parameter,
 * buff and currency widgets by InitializeUIElements. Initialize starts from the dragon selected in
 * the game model, and buying and selecting go through the data controller before the widgets
 * refresh. While a purchase's unlock effects play, _switchLocked blocks every way of switching
 * dragons.
 */
using ObreMex.SuperInvoke;
using UnityEngine;
using thelab.mvc;
using DG.Tweening;
using Lean.Touch;
using System.Linq;

public class DragonsMenuPanel : PanelView {

    #region UI Elements

    [Header("UI Elements")]
    public BuffsUIView BuffsView;
    public UIDragonParametersWidget DragonParameters;
    public UIDragonPreviewWidget PreviewWidget;
    public UIBuffUpgradeWidget BuffUpgradeWidget;

    #endregion

    private DragonResource _choosedDragon;
    public DragonResource ChoosedDragon {
        get { return _choosedDragon; }
    }

    /// <summary>
    /// Set only while a bought dragon's unlock effects play, and cleared in the effects callback.
    /// </summary>
    private bool _switchLocked = false;

    #region Buttons Handlers

    public void OnBackBtnHandler() {
        // Both panels get their move direction before the switch, so the content panel slides in
        // from the previous side while this one slides out.
        var contentpanel = app.view.Panels.GetPanel<ContentCategoryPanel>();

        contentpanel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);

        app.controller.Panels.MoveOnToPanel(contentpanel);
    }

    public void OnNextBtnHandler() {
        if (_switchLocked)
            return;

        _choosedDragon = GetNextDragon();
        InitializeUIElements();
    }

    public void OnPrevBtnHandler() {
        if (_switchLocked)
            return;

        _choosedDragon = GetPrevDragon();
        InitializeUIElements();
    }

    public void OnDragonSelectBtnHandler() {
        // Selection waits for the apply button's click animation to finish before it runs; the
        // dragon is the one shown at the tap.
        var dragon = _choosedDragon;
        SuperInvoke.Run(() => {
            app.controller.Data.Dragons.SelectDragon(dragon.GetIdentifier());
            InitializeUIElements();
        }, PreviewWidget.ApplyButton.GetOnClickAnimationsDuration);
    }

    public void OnDragonBuyBtnHandler() {
        // The purchase may not succeed, so ownership is checked afterwards. On success the unlock
        // effects play before the refresh; otherwise the widgets refresh at once.
        app.controller.Data.Dragons.BuyDragon(_choosedDragon.GetIdentifier());
        if (app.model.Game.Dragons.IsBought(_choosedDragon.GetDragonType())) {
            _switchLocked = true;
            PreviewWidget.UnlockWithEffects(() => {
                InitializeUIElements();
                _switchLocked = false;
            });
        }
        else
        {
            InitializeUIElements();
        }
    }

    public void OnSkinsBtnHandler()
    {
        var skinsSelectionPanel = app.view.Panels.GetPanel<SkinsSelectionPanel>();
        app.controller.Panels.MoveOnToPanel(skinsSelectionPanel);
    }
    #endregion

    public override void OnPanelHideAfterAnimation() {
        base.OnPanelHideAfterAnimation();
        BuffUpgradeWidget.Hide();
    }

    public override void Awake() {
        base.Awake();

        // Either source of a buff upgrade triggers a partial refresh; OnDestroy removes the same
        // handlers.
        BuffsView.OnBuffUpgraded += OnBuffUpgradedHandler;
        BuffUpgradeWidget.OnBuffUpgraded += OnBuffUpgradedHandler;
    }

    private void OnDestroy()
    {
        BuffsView.OnBuffUpgraded -= OnBuffUpgradedHandler;
        BuffUpgradeWidget.OnBuffUpgraded -= OnBuffUpgradedHandler;
    }

    private void OnBuffUpgradedHandler()
    {
        InitializeUIElements(false);
    }

    #region UI-Element Initialization

    /// <summary>
    /// Cycles forward through the model's dragon list, wrapping from the last to the first: with
    /// dragons A, B, C and C shown, the result is A.
    /// </summary>
    private DragonResource GetNextDragon() {
        var dragons = app.model.Game.Dragons.GetAllResources().ToList();

        if (_choosedDragon != dragons[dragons.Count - 1]) {
            return dragons[dragons.IndexOf(_choosedDragon) + 1];
        }

        return dragons[0];
    }

    /// <summary>
    /// Steps back and wraps from the first to the last: with A shown among A, B, C, the result is
    /// C.
    /// </summary>
    private DragonResource GetPrevDragon() {
        var dragons = app.model.Game.Dragons.GetAllResources().ToList();

        if (_choosedDragon != dragons[0]) {
            return dragons[dragons.IndexOf(_choosedDragon) - 1];
        }

        return dragons[dragons.Count - 1];
    }

    /// <summary>
    /// With withDragon false, only the buffs, the upgrade widget and the currency refresh, and the
    /// preview and parameter widgets stay as they are; a buff upgrade takes this path.
    /// </summary>
    private void InitializeUIElements(bool withDragon = true) {
        if(withDragon)
            PreviewWidget.Initialize(_choosedDragon);
        BuffsView.Initialize(_choosedDragon.GetQuestBuffs());
        if (withDragon)
            DragonParameters.Initialize(_choosedDragon);
        BuffUpgradeWidget.Hide();
        // currency
        if(withDragon)
            app.view.Panels.InitializeCurrencyWithDragon();
        else
            app.view.Panels.InitializeCurrencyWithoutDragon();
    }

    public override void Initialize() {
        _choosedDragon = app.model.Game.Dragons.SelectedDragon.Resource;

        InitializeUIElements();
    }

    #endregion

    private void OnBuffUpgradedHandler(PowerUpId id)
    {
        // The upgrade widget opens only for a bought dragon and is given the buff's next upgrade.
        if (IsDragonBought)
        {
            BuffUpgradeWidget.Show();
            BuffUpgradeWidget.Initialize(id, app.model.Data.Buffs.GetBuffData(id).NextUpgrade);
        }
    }

    private void OnBuffUpgradeApplied(BuffData buffData)
    {
        BuffUpgradeWidget.Hide();
        InitializeUIElements(false);
    }

    public bool IsDragonBought
    {
        get
        {
            return app.model.Game.Dragons.IsBought(_choosedDragon.GetDragonType());
        }
    }

    public void OnEnable() {
        LeanTouch.OnFingerSwipe += OnFingerSwipeHandler;
    }

    private void OnFingerSwipeHandler(LeanFinger obj) {
        // A swipe with zero or negative horizontal delta moves forward and a positive one moves
        // back; the lock applies in both directions, as it does for the buttons.
        if (obj.SwipeDelta.x <= 0)
        {
            if (_switchLocked)
                return;

            _choosedDragon = GetNextDragon();
            InitializeUIElements();
        }
        else
        {
            if (_switchLocked)
                return;

            _choosedDragon = GetPrevDragon();
            InitializeUIElements();
        }
    }

    public void OnDisable() {
        LeanTouch.OnFingerSwipe -= OnFingerSwipeHandler;
    }
}
