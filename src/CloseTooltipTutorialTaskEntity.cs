/*
 * Step actions for a tutorial task shown as a tooltip in the cave. Paired methods switch screen
 * overlays, the player's control, the altar menu opener, the portal, the dragon and altar tooltips
 * and LeanTouch input off and on. Each lock has its own unlock, and a step sequence must call both
 * to restore the scene. Taps are counted up to CloseTapsCount, then the task is completed through
 * the tutorial controller.
 */
using DoozyUI;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Блокирует все экранные кнопки оставляя только кнопку закрытия тултипа
/// </summary>
public class CloseTooltipTutorialTaskEntity : View<App> {
    public TutorialTaskCode TutorialTaskCode;
    
    /// <summary>
    /// An overlay object: it is active while blocking and inactive after UnlockScreen.
    /// </summary>
    public RectTransform ScreenBlock;
    public RectTransform ButtonsBlock;
    public UITutorialTooltipWidget TutorialTooltipWidget;

    [Header("Tooltip text")] 
    public string MainTextLocalizationKey;
    public string SecondaryTextLocalizationKey;

    /// <summary>
    /// Never reset, so every tap after CloseTapsCount is reached calls CompleteTask again.
    /// </summary>
    private int _tapsCounter;
    
    [Space(10)] 
    public int CloseTapsCount = 2;

    public void BlockScreen() {
        ScreenBlock.gameObject.SetActive(true);
    }
    
    public void ShowTooltipWidget() {
        TutorialTooltipWidget.Show(MainTextLocalizationKey, SecondaryTextLocalizationKey);
    }
    
    public void UnlockScreen() {
        ScreenBlock.gameObject.SetActive(false);
    }
    
    public void BlockButtons() {
        ButtonsBlock.gameObject.SetActive(true);
    }

    public void UnlockButtons() {
        ButtonsBlock.gameObject.SetActive(false);
    }
    
    public void HideTooltipWidget() {
        TutorialTooltipWidget.Hide();
    }

    public void FreezeControl() {
        this.app.controller.Game.Player.FreezeControl();
    }
    
    public void ReleaseControl() {
        this.app.controller.Game.Player.ReleaseControl();
    }
    
    public void LockAltar() {
        // Disables the opener component itself, so the altar menu cannot be opened until
        // UnlockAltar.
        this.app.view.Cave.AltarView.MenuOpener.enabled = false;
    }
    
    public void UnlockAltar() {
        this.app.view.Cave.AltarView.MenuOpener.enabled = true;
    }
    
    public void LockPortal() {
        // The HUD's Start re-enables the portal, so calling this before the HUD starts may not
        // hold.
        this.app.view.Cave.Portal.Disable();
    }

    public void UnlockPortal() {
        this.app.view.Cave.Portal.Enable();
    }

    public void OnScreenClick() {
        _tapsCounter++;
        if (_tapsCounter >= CloseTapsCount) {
            CompleteTask();
        }
    }

    public void LockLeanTouch() {
        LeanTouch.Instance.enabled = false;
    }
    
    public void UnlockLeanTouch() {
        LeanTouch.Instance.enabled = true;
    }

    public void DisableDragonTooltip() {
        this.app.view.Cave.Arena.DragonTooltip.gameObject.SetActive(false);
    }
    
    public void EnableDragonTooltip() {
        this.app.view.Cave.Arena.DragonTooltip.gameObject.SetActive(true);
    }
    
    public void DisableAltarTooltip() {
        this.app.view.Cave.AltarView.AltarTooltip.gameObject.SetActive(false);
    }
    
    public void EnableAltarTooltip() {
        this.app.view.Cave.AltarView.AltarTooltip.gameObject.SetActive(true);
    }
    
    public void StartTask() {
        StartTask(this.TutorialTaskCode);
    }

    public void CompleteTask() {
        // Uses the default onlyRuning of false, so a task that is not running is still completed.
        CompleteTask(this.TutorialTaskCode);
    }
    
    public void CompleteTaskIfRunning() {
        CompleteTask(TutorialTaskCode, true);
    }

    public void StartTask(TutorialTaskCode code) {
        this.app.controller.Tutorial.StartTask(code);
    }

    /// <summary>
    /// A code with no task entity is ignored. With onlyRuning true, only a running task is
    /// completed.
    /// </summary>
    public void CompleteTask(TutorialTaskCode code, bool onlyRuning = false) {
        var taskEntity = this.app.model.Tutorial.GetTaskEntity(code);
        if (taskEntity) {
            if (onlyRuning && !taskEntity.IsRunning)  {
                return;
            }
            this.app.controller.Tutorial.CompleteTask(code);
        }
    }
}
