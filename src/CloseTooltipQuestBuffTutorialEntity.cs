/*
 * Step actions for a tutorial task that opens with a tooltip. Each public no-argument method does
 * one thing: freeze or release the player, stop or resume the game timer, show or hide the task
 * screen and tooltip, reset power-ups, enter the cave or switch LeanTouch input off and on.
 * Starting and completing go through the tutorial controller with TutorialTaskCode. The screen
 * counts taps and completes the task once CloseTapsCount is reached.
 */
using DoozyUI;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

public class CloseTooltipQuestBuffTutorialEntity : View<App> {
    public TutorialTaskCode TutorialTaskCode;
    public RectTransform EntryCaveTaskScreen;
    public UITutorialTooltipWidget TutorialTooltipWidget;
    public RectTransform ButtonsBlock;
    [Header("Tooltip text")] 
    public string MainTextLocalizationKey;
    public string SecondaryTextLocalizationKey;
    /// <summary>
    /// Never reset here, so the count carries across the object's lifetime.
    /// </summary>
    private int _tapsCounter;
    
    [Space(10)] 
    public int CloseTapsCount = 2;

    public void FreezeControl() {
        app.controller.Game.Player.FreezeControl();
    }

    public void ActivateButtonsBlock() {
        // Only switches the block on; nothing in this class switches it off.
        ButtonsBlock.gameObject.SetActive(true);
    }

    public void ReleaseControl() {
        app.controller.Game.Player.ReleaseControl();
    }

    public void DisableTimer() {
        app.controller.Game.Timer.StopTimer();
    }

    public void EnableTimer() {
        app.controller.Game.Timer.ResumeTimer();
    }
    
    public void ShowTaskScreen() {
        EntryCaveTaskScreen.gameObject.SetActive(true);
    }

    public void RefreshBuffs() {
        app.controller.PowerUps.Reset();
    }
    
    public void ShowTooltipWidget() {
        TutorialTooltipWidget.Show(MainTextLocalizationKey, SecondaryTextLocalizationKey);
    }

    public void HideTaskScreen() {
        EntryCaveTaskScreen.gameObject.SetActive(false);
    }
    
    public void HideTooltipWidget() {
        TutorialTooltipWidget.Hide();
    }
    
    public void GoToCave() {
        app.controller.Cave.GoToCave();
    }

    public void LockLeanTouch() {
        // Disables the whole LeanTouch component, so no LeanTouch gesture events reach any
        // listener until UnlockLeanTouch.
        LeanTouch.Instance.enabled = false;
    }
    
    public void UnlockLeanTouch() {
        LeanTouch.Instance.enabled = true;
    }
    
    public void StartTask() {
        StartTask(TutorialTaskCode);
    }

    public void CompleteTask() {
        // Completes even when the task is not running. CompleteTaskIfRunning is the guarded form.
        CompleteTask(TutorialTaskCode, false);
    }
    
    public void CompleteTaskIfRunning() {
        CompleteTask(TutorialTaskCode, true);
    }

    public void StartTask(TutorialTaskCode code) {
        this.app.controller.Tutorial.StartTask(code);
    }

    public void CompleteTask(TutorialTaskCode code, bool onlyRuning = false) {
        var taskEntity = this.app.model.Tutorial.GetTaskEntity(code);
        // If no entity is found for the code, the call does nothing.
        if (taskEntity) {
            // With onlyRuning set, a task that is not running is left alone. Otherwise completion
            // is requested whatever its state.
            if (onlyRuning && !taskEntity.IsRunning)  {
                return;
            }
            this.app.controller.Tutorial.CompleteTask(code);
        }
    }
    
    public void OnScreenClick() {
        _tapsCounter++;
        // With CloseTapsCount 2, the first tap does nothing and the second completes the task.
        // Because the counter keeps rising, every later tap calls CompleteTask again.
        if (_tapsCounter >= CloseTapsCount) {
            CompleteTask();
        }
    }
}
