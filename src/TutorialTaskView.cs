/*
 * Task view that fires its UnityEvents on begin and complete. It reads its running and complete
 * state live from the tutorial model by Code.
 */
using thelab.mvc;
using UnityEngine;
using UnityEngine.Events;

public class TutorialTaskView : View<App>, ITaskEntityView {
    
    public TutorialTaskCode Code;

    [Space(10)]
    public UnityEvent OnTaskBegin;
    public UnityEvent OnTaskComplete;
    

    public void OnBegin() {
        OnTaskBegin.Invoke();
    }

    public void OnComplete() {
        OnTaskComplete.Invoke();
    }

    public bool IsRunning {
        // Looks up the entity on every read; nothing is cached.
        get { return app.model.Tutorial.GetTaskEntity(Code).IsRunning; }
    }
    
    public bool IsComplete {
        get { return app.model.Tutorial.GetTaskEntity(Code).IsComplete; }
    }
}
