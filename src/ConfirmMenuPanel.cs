/*
 * Confirmation dialog for buying either a location or an item. One of the two Initialize overloads
 * fills in the name and price and stores the model, and the apply button charges for whichever
 * model is stored. A purchase unlocks the target first, then spends the cost, then returns to the
 * previous panel. If the cost can't be paid, nothing changes and the dialog stays open.
 */
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;
using DG.Tweening;

public class ConfirmMenuPanel : PanelView {

    #region Ui-Elements

    [Header("UI-Elements")]
    public Text ObjectName;
    public Image PreviewImage;
    public UIPriceWidget PriceWidget;

    #endregion

    private LocationModel _locationModel;
    private ItemsModel _itemsModel;

    #region Buttons Handlers

    /// <summary>
    /// Both checks run in turn, so if both models are set and both are affordable, one press buys
    /// both.
    /// </summary>
    public void OnApplyBtnHandler() {

        // Each model is cleared once paid for, so a later dialog charges only for what it shows.
        if (_locationModel != null && app.model.Data.Currency.CanPay(_locationModel.UnlockCost)) {
            app.model.Data.GameProgress.UnlockLocation(_locationModel.Location);
            app.controller.Data.Currency.SpendCost(_locationModel.UnlockCost);
            app.controller.Panels.MoveOntoPrevious(this);
            _locationModel = null;
        }

        if (_itemsModel != null && app.model.Data.Currency.CanPay(_itemsModel.UnlockCost)) {
            app.controller.Data.Progress.UnlockItem(_itemsModel.code);
            app.controller.Data.Currency.SpendCost(_itemsModel.UnlockCost);
            app.controller.Panels.MoveOntoPrevious(this);
            _itemsModel = null;
        }

    }

    public void OnCancelBtnHandler() {
        app.controller.Panels.MoveOntoPrevious(this);
        // Models are cleared on cancel or back as after a successful purchase.
        _itemsModel = null;
        _locationModel = null;
    }

    public void OnBackBtnHandler() {
        app.controller.Panels.MoveOntoPrevious(this);
        _itemsModel = null;
        _locationModel = null;
    }

    #endregion

    #region Panel Animation

    /// <summary>
    /// When a show or hide finishes, the fade animation is set for the matching direction.
    /// </summary>
    public override void OnPanelHideAfterAnimation() {
        SetFadeAnimation(PanelsView.PanelsAnimation.Hide);

    }

    public override void OnPanelShowAfterAnimation() {
        SetFadeAnimation(PanelsView.PanelsAnimation.Show);

    }

    public void SetMoveHideAnimation()
    {
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Next);
    }

    #endregion

    #region UI-Element Initialization

    public void Initialize(LocationModel model) {
        // Location names are shown upper-cased, while item names are shown as stored. Neither
        // overload clears the model the other one sets.
        ObjectName.text = model.DisplayedName.ToUpper();
        PriceWidget.Initialize(model.UnlockCost);
        _locationModel = model;
    }

    public void Initialize(ItemsModel model)
    {
        ObjectName.text = model.DisplayedName;
        PriceWidget.Initialize(model.UnlockCost);
        _itemsModel = model;
    }

    public override void Initialize() {
    }

    #endregion
}
