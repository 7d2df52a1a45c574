/*
 * In-cave HUD. It shows the coin and crystal counters only while a pickup is animating, passes
 * screen taps to interactable cave objects, toggles the control mode and runs the exit flow. The
 * exit flow pauses the cave behind a quit dialog, then resumes and leaves after a real-time delay.
 * Event handlers are added in OnEnable and removed in OnDisable, so only an enabled panel reacts
 * to taps and pickups.
 */
using DoozyUI;
using Lean.Touch;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaveHudPanel : PanelView
{
    public UICoinsWidget Coins;
    public UIMenuCrystalsIndicator Crystals;
    
    [SerializeField] private UIElement _quitUIElement = null;

    public UIControlModeButton ControlModeButton;

    public float ExitDelay = 0.3f;
    
    /// <summary>
    /// Start also refreshes the gyro button, so the button is current whether Initialize or Start
    /// runs first.
    /// </summary>
    public override void Initialize()
    {
        ReinitializeGyroButton();
    }

    void Start()
    {
        ReinitializeGyroButton();
        app.view.Cave.Portal.Enable();
        HideCoins();
        HideCrystals();
    }

    private void OnEnable()
    {
        LeanTouch.OnFingerTap += OnUserTapHandler;
        app.view.Cave.AwardsView.OnCrystallPickedUp += OnCrystallPickedUp;
        app.view.Cave.AwardsView.OnCoinPickedUp += OnCoinPickedUp;
        // Sets the counters without animation when the panel is enabled, so they show current
        // totals before any pickup animates.
        Coins.UpdateCoins(false);
        Crystals.UpdateAllCrystalsWithoutAnimation();
    }

    private void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnUserTapHandler;
        // When the cave view is gone, the tap handler is still removed, but the pickup events are
        // left alone.
        if (app.view.Cave == null) {
            return;
        } 
        app.view.Cave.AwardsView.OnCrystallPickedUp -= OnCrystallPickedUp;
        app.view.Cave.AwardsView.OnCoinPickedUp -= OnCoinPickedUp;
    }

    private void OnCoinPickedUp(TreasureItemView treasure, int count)
    {
        Coins.Show();
        // Repeated pickups push the hide back. With MoveDuration 0.5 and BlinkTime 0.3, a pickup
        // at t=0 schedules a hide at 0.8. A second pickup at 0.6 cancels it and schedules one at
        // 1.4.
        CancelInvoke(nameof(HideCoins));
        Invoke(nameof(HideCoins), Coins.MoveDuration + Coins.BlinkTime);
        // Converts the treasure's world position to a canvas point, so the flying-coin animation
        // starts where the treasure appears on screen.
        Vector3 position = treasure.cachedTransform.position.ToCanvasPoint(Camera.main, app.view.Panels.CanvasRect);
        Coins.PickUpCoinsAnimation(treasure.transform, count, position);
    }

    private void HideCoins()
    {
        Coins.Hide();
    }

    private void OnCrystallPickedUp(TreasureItemView treasure, int count)
    {
        Crystals.Show();
        CancelInvoke(nameof(HideCrystals));
        Invoke(nameof(HideCrystals), Crystals.MoveDuration + Crystals.BlinkTime);
        Vector3 position = treasure.cachedTransform.position.ToCanvasPoint(Camera.main, app.view.Panels.CanvasRect);
        Crystals.SetCrystalCountAnimated(treasure, count, position);
    }

    private void HideCrystals()
    {
        Crystals.Hide();
    }

    private void OnUserTapHandler(LeanFinger finger)
    {
        // Taps are ignored while the altar menu is open.
        if (app.view.Cave.AltarView.MenuOpener.IsMenuShowed) return;
        
        Ray ray = Camera.main.ScreenPointToRay(finger.ScreenPosition);
        RaycastHit hit;

        int layerMask = 1 << LayerMask.NameToLayer("CaveInteractable");
        
        // Only colliders on the CaveInteractable layer are hit, so a nearer wall, floor or pickup
        // does not take the tap. If the first one hit has no ICaveInteractable, the tap does nothing.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) {
            ICaveInteractable caveInteractable = hit.collider.gameObject.GetInterface<ICaveInteractable>();
            if (caveInteractable == null) {
                return;
            }
            caveInteractable.Interact();
        }
    }

    void ReinitializeGyroButton()
    {
        ControlModeButton.Reinitialize();
    }

    public void OnGyroClickHandler()
    {
        app.controller.Game.Player.SwitchControlMode();
        ReinitializeGyroButton();
    }
    
    public void OnExitBtnClick() {
        // Records a non-portal exit at the player's current position and rotation before the
        // dialog opens.
        this.app.controller.Cave.SetExitByPortal(false);
        this.app.controller.Cave.SetExitPosition(this.app.view.Cave.Player.cachedTransform.position);
        this.app.controller.Cave.SetExitRotation(this.app.view.Cave.Player.cachedTransform.eulerAngles);
        ShowQuitPanel();
    }

    /// <summary>
    /// Unlike OnExitApplyBtnClick, this skips the interstitial ad.
    /// </summary>
    public void TutorialExitCave() => StartCoroutine(TutorialExitCoroutine(ExitDelay));

    public void OnExitApplyBtnClick()
    {
        StartCoroutine(ExitCoroutine(ExitDelay));
    }

    private IEnumerator ExitCoroutine(float delay)
    {
        // Real time, so the delay elapses regardless of Time.timeScale while the cave is paused.
        yield return new WaitForSecondsRealtime(delay);
        app.controller.Platform.Ads.ShowInterstitial();
        _quitUIElement.Hide(false);
        Hide();
        // Resumes before exiting, undoing the pause that ShowQuitPanel applied.
        this.app.controller.Cave.ResumeGame();
        this.app.controller.Cave.ExitCave();
    }

    private IEnumerator TutorialExitCoroutine(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        _quitUIElement.Hide(false);
        Hide();
        this.app.controller.Cave.ResumeGame();
        this.app.controller.Cave.ExitCave();
    }

    public void OnExitCancelBtnClick()
    {
        _quitUIElement.Hide(false);
        this.app.controller.Cave.ResumeGame();
    }

    private bool IsAnyAdditionalPanelShowed => _quitUIElement.isVisible;

    public void ShowQuitPanel()
    {
        // Returns while the dialog is already open, so PauseGame is not called twice.
        if (IsAnyAdditionalPanelShowed) return;
        _quitUIElement.Show(false);
        this.app.controller.Cave.PauseGame();
    }
}
