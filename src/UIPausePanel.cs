/*
 * Pause menu. Initialize pauses the game and shows a placeholder, and the buttons either resume or
 * open a restart or quit confirmation. A confirmed choice hides its dialog and the panel, then
 * restarts or exits the game. Resume and both confirmed actions hide the placeholder.
 */
using thelab.mvc;
using UnityEngine;

public class UIPausePanel : PanelView
{
    [SerializeField] private DoozyUI.UIElement _restartUIElement;

    [SerializeField] private DoozyUI.UIElement _quitUIElement;

    [SerializeField] private DoozyUI.UIElement _placeholderElement;

    #region Methods

    public void OnRestartButtonClick()
    {
        // While either confirmation is visible, the restart and exit buttons do nothing, so only
        // one dialog is open at a time.
        if (IsAnyAdditionalPanelShowed) return;

        _restartUIElement.Show(false);
    }

    public void OnSettingsBtnClick()
    {
    }

    public void OnExitBtnClick()
    {
        if (IsAnyAdditionalPanelShowed) return;

        _quitUIElement.Show(false);
    }

    public void OnResumeBtnClick()
    {
        app.controller.Game.ResumeGame();
        _placeholderElement.Hide(false);
    }

    public void OnRestartApplyBtnClick()
    {
        _restartUIElement.Hide(false);
        Hide();
        app.controller.Game.RestartGame();
        _placeholderElement.Hide(false);
    }

    public void OnRestartCancelBtnClick()
    {
        _restartUIElement.Hide(false);
    }

    public void OnExitApplyBtnClick()
    {
		// The interstitial is requested before the dialog and panel are hidden and the game exits.
		app.controller.Platform.Ads.ShowInterstitial();
        _quitUIElement.Hide(false);
        Hide();
        app.controller.Game.ExitGame();
        _placeholderElement.Hide(false);
    }

    public void OnExitCancelBtnClick()
    {
        _quitUIElement.Hide(false);
    }

    #endregion

    #region Properties

    private bool IsAnyAdditionalPanelShowed
    {
        get { return _quitUIElement.isVisible || _restartUIElement.isVisible; }
    }

    #endregion

    #region Overrides

    public override void Initialize()
    {
        app.controller.Game.PauseGame();
        _placeholderElement.Show(false);
    }

    #endregion
}
