/*
 * Step actions for the shop-entry tutorial task: swapping the real shop button for a task screen,
 * showing or hiding the tooltip, entering the cave, switching LeanTouch off and on, and starting
 * or completing the task through the tutorial controller.
 */
using DoozyUI;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

public class ShopEntryTutorialTaskEntity : View<App> {

    public TutorialTaskCode TutorialTaskCode;
    
    public RectTransform EntryShopTaskScreen;
    public UITutorialTooltipWidget TutorialTooltipWidget;

    [Header("Buttons")]
    public UIButton RealShopButton;

    [Header("Tooltip text")] 
    public string MainTextLocalizationKey;
    public string SecondaryTextLocalizationKey;

    public void ShowTaskScreen() {
        // The task screen and the real shop button are toggled in opposite directions, so only one
        // of them is visible at a time.
        EntryShopTaskScreen.gameObject.SetActive(true);
        RealShopButton.gameObject.SetActive(false);
    }

    public void ShowTooltipWidget() {
        // Passes the two localization keys set in the inspector to the tooltip widget.
        TutorialTooltipWidget.Show(MainTextLocalizationKey, SecondaryTextLocalizationKey);
    }
    
    public void HideTaskScreen() {
        EntryShopTaskScreen.gameObject.SetActive(false);
        RealShopButton.gameObject.SetActive(true);
    }
    
    public void HideTooltipWidget() {
        TutorialTooltipWidget.Hide();
    }
    
    public void GoToCave() {
        app.controller.Cave.GoToCave();
    }

    public void LockLeanTouch() {
        LeanTouch.Instance.enabled = false;
    }
    
    public void UnlockLeanTouch() {
        LeanTouch.Instance.enabled = true;
    }
    
    public void StartTask() {
        StartTask(TutorialTaskCode);
    }

    public void CompleteTask() {
        CompleteTask(TutorialTaskCode, false);
    }
    
    public void CompleteTaskIfRunning() {
        CompleteTask(TutorialTaskCode, true);
    }

    public void StartTask(TutorialTaskCode code) {
        this.app.controller.Tutorial.StartTask(code);
    }

    /// <summary>
    /// Does nothing when no entity exists for the code. With onlyRuning true, it completes the task
    /// only if it is running.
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
