/*
 * Step actions for a shop tutorial task. The task screen stands in for the real shop button, which
 * is hidden while the screen shows. A leftward swipe completes the task, but only while it is
 * running.
 */
using DoozyUI;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

public class ShopChangeCrystalsTutorialEntity : View<App> {

    public TutorialTaskCode TutorialTaskCode;
    
    public RectTransform EntryShopTaskScreen;
    [Header("Buttons")]
    public UIButton RealShopButton;

    public void ShowTaskScreen() {
        EntryShopTaskScreen.gameObject.SetActive(true);
        // The real button is hidden while the task screen is up and restored by HideTaskScreen, so
        // the two should always be called as a pair.
        RealShopButton.gameObject.SetActive(false);
    }
    
    public void HideTaskScreen() {
        EntryShopTaskScreen.gameObject.SetActive(false);
        RealShopButton.gameObject.SetActive(true);
    }
    
    public void GoToCave() {
        app.controller.Cave.GoToCave();
    }
    
    public void OnEnable() {
        // Subscribes on enable and unsubscribes on disable, so swipes count only while this object
        // is active.
        LeanTouch.OnFingerSwipe += OnFingerSwipeHandler;
    }

    private void OnDisable() {
        LeanTouch.OnFingerSwipe -= OnFingerSwipeHandler;
    }

    void OnFingerSwipeHandler(LeanFinger obj) {
        // A negative x delta is a leftward swipe. The running check ignores swipes once the task
        // has finished or before it starts.
        if (obj.SwipeDelta.x < 0) {
            CompleteTaskIfRunning();
        }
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
    /// Ignores codes with no entity. With onlyRuning, a task that is not running stays untouched.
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
