/*
 * Result panel after a loss, with restart and exit buttons. Each button first opens its own
 * confirmation dialog, and each dialog applies or cancels its action.
 */
using DoozyUI;
using UnityEngine;

public class LosingResultPanel : PanelView
{
    [SerializeField] private UIElement _restartUIElement = null;
    [SerializeField] private UIElement _quitUIElement = null;

    public void OnRestartButtonClick()
    {
        // Refuses to open this dialog while either dialog is visible, so only one confirmation
        // shows at a time.
        if (IsAnyAdditionalPanelShowed) {
            return;
        }
        _restartUIElement.Show(false);
    }

    public void OnRestartApplyBtnClick()
    {
        _restartUIElement.Hide(false);
        Hide();
        app.controller.Game.RestartGame();
    }

    public void OnRestartCancelBtnClick()
    {
        _restartUIElement.Hide(false);
    }

    public void OnExitBtnClick()
    {
        if (IsAnyAdditionalPanelShowed) {
            return;
        }
        _quitUIElement.Show(false);
    }

    public void OnExitApplyBtnClick()
    {
        // The interstitial is requested before the dialog and panel close and the game exits.
        app.controller.Platform.Ads.ShowInterstitial();
        _quitUIElement.Hide(false);
        Hide();
        app.controller.Game.ExitGame();
    }

    public void OnExitCancelBtnClick()
    {
        _quitUIElement.Hide(false);
    }

    private bool IsAnyAdditionalPanelShowed => _quitUIElement.isVisible || _restartUIElement.isVisible;

    public override void Initialize()
    {
    }
}
