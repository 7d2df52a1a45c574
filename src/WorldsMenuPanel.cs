/*
 * Location picker panel. Initialize subscribes to the locations widget's select and unlock events,
 * builds its levels and scrolls to the current location, or to the first entry when there is none.
 * Selecting an unlocked location loads it and opens the game menu, while the unlock event on a
 * locked one tries to buy it. Touch input is forwarded to the widget while the panel is enabled.
 */
using UnityEngine;
using thelab.mvc;
using DG.Tweening;
using Lean.Touch;

public class WorldsMenuPanel : PanelView {

    public UILocationsWidget LocationsWidget;

    #region Buttons Handlers

    public void OnBackBtnHandler() {
        MainMenuPanel panel = app.view.Panels.GetPanel<MainMenuPanel>();

        panel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);

        // Effects on the location elements are disabled before the panel switch.
        LocationsWidget.DisableAllEffects();
        app.controller.Panels.MoveOnToPanel(panel);
    }

    #endregion

    #region UI-Element Initialization

    /// <summary>
    /// These subscriptions are removed in OnPanelHide; calling Initialize a second time without a
    /// hide in between would add the handlers twice.
    /// </summary>
    public override void Initialize() {
        LocationsWidget.OnLocationSelected += LocationsWidget_OnLocationSelected;
        LocationsWidget.OnLocationUnlocked += LocationsWidget_OnLocationUnlocked;

        LocationsWidget.InitializeLevels();
        if(app.model.Game.Scene.Locations.CurrentLocation != null)
            LocationsWidget.SetWithoutAnimation(LocationsWidget.GetLocationScrollIndex(app.model.Game.Scene.Locations.CurrentLocation.Location));
        else
        {
            LocationsWidget.SetWithoutAnimation(0);
        }
    }

    #endregion

    #region UI-Handlers

    private void LocationsWidget_OnLocationSelected(LocationModel obj) {
        if (!obj.IsUnlocked)
            return;
        app.controller.Game.Scene.SetLocation(obj.Location);
        app.controller.Panels.MoveOnToPanel<GameMenuPanel>();
    }

    private void LocationsWidget_OnLocationUnlocked(UILocationSelectElement obj) {
        if (obj.IsUnlocked)
            return;
        UnlockLocation(obj);
    }

    private void UnlockLocation(UILocationSelectElement _location) {
        // Uses the same purchase order as the confirm dialog: unlock in the model, spend the cost,
        // then play the unlock effects and re-initialize the element when they finish. An
        // unaffordable price leaves everything unchanged.
        if (_location != null && app.model.Data.Currency.CanPay(_location.GetModel.UnlockCost)) {
            app.model.Data.GameProgress.UnlockLocation(_location.GetModel.Location);
            app.controller.Data.Currency.SpendCost(_location.GetModel.UnlockCost);
            _location.UnlockWithEffects(() => {
                _location.Initialize();
            });
        }
    }

    #endregion

    public void OnEnable() {
        LeanTouch.OnFingerSwipe += LocationsWidget.OnFingerSwipeHandler;
        LeanTouch.OnFingerDown += LocationsWidget.OnFingerDownHandler;
    }

    public void OnDisable() {
        LeanTouch.OnFingerSwipe -= LocationsWidget.OnFingerSwipeHandler;
        LeanTouch.OnFingerDown -= LocationsWidget.OnFingerDownHandler;
    }

    public override void OnPanelHide() {
        base.OnPanelHide();

        LocationsWidget.OnLocationSelected -= LocationsWidget_OnLocationSelected;
        LocationsWidget.OnLocationUnlocked -= LocationsWidget_OnLocationUnlocked;
    }
}
