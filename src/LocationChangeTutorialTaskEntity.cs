/*
 * Step actions for a tutorial task on a location change: starting or completing its
 * TutorialTaskCode through the tutorial controller, and switching LeanTouch input off and on.
 */
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

public class LocationChangeTutorialTaskEntity : View<App> {
    
    public TutorialTaskCode TutorialTaskCode;
    
    public void StartTask() {
        StartTask(TutorialTaskCode);
    }
    
    public void CompleteTask() {
        CompleteTask(TutorialTaskCode, false);
    }
    
    public void StartTask(TutorialTaskCode code) {
        app.controller.Tutorial.StartTask(code);
    }
    
    public void LockLeanTouch() {
        LeanTouch.Instance.enabled = false;
    }
    
    public void UnlockLeanTouch() {
        LeanTouch.Instance.enabled = true;
    }

    /// <summary>
    /// Does nothing when no entity exists for the code. With onlyRuning, a task that is not running
    /// is skipped.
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
