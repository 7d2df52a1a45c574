/*
 * Bridges tutorial model events to the task and section views below this object. Awake collects
 * every ITaskEntityView among the children and subscribes to the model's begin and complete
 * events. Each event is routed to the first view whose Code matches, and events with no matching
 * view are ignored. Start replays OnBegin for views whose entity is already running, and OnDestroy
 * removes the subscriptions added in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

public class TutorialView : View<App>
{
    private List<ITaskEntityView> taskViews = new List<ITaskEntityView>();

    public override void Awake()
    {
        base.Awake();

        // Collected once here. Views added later are not picked up unless the list is cleared.
        taskViews = gameObject.GetInterfacesInChildren<ITaskEntityView>();

        app.model.Tutorial.OnSectionBegin += this.OnSectionBegin;
        app.model.Tutorial.OnSectionComplete += this.OnSectionComplete;
        app.model.Tutorial.OnTaskBegin += this.OnTaskBegin;
        app.model.Tutorial.OnTaskComplete += this.OnTaskComplete;
    }

    private void Start()
    {
        // Model events fired before this object existed are missed, so views of tasks already
        // running are begun here.
        foreach (var taskView in GetTaskViews()) {
            if (app.model.Tutorial.GetTaskEntity(taskView.Code).IsRunning) {
                taskView.OnBegin();
            }
        }
        foreach (var sectionView in GetSectionViews()) {
            if (app.model.Tutorial.GetTaskEntity(sectionView.Code).IsRunning) {
                sectionView.OnBegin();
            }
        }
    }

    public IEnumerable<ITaskEntityView> GetAllTaskViews() {
        // Refills the list only if it is null, for example when called before Awake has set it.
        if (taskViews == null)  {
            taskViews = gameObject.GetInterfacesInChildren<ITaskEntityView>();
        }
        // Skips null entries, so the type filters below see only views that are present.
        return taskViews.Where(t => t != null);
    }

    public IEnumerable<TutorialSectionView> GetSectionViews() {
        return GetAllTaskViews().OfType<TutorialSectionView>();
    }
    
    public IEnumerable<TutorialTaskView> GetTaskViews() {
        return GetAllTaskViews().OfType<TutorialTaskView>();
    }

    public TutorialTaskView GetTaskView(TutorialTaskCode code) {
        // If several views share a code, only the first one found receives its events.
        return GetTaskViews().FirstOrDefault(t => t.Code == code);
    }
    
    public TutorialSectionView GetSectionView(TutorialSectionCode code) {
        return GetSectionViews().FirstOrDefault(s => s.Code == code);
    }

    private void OnTaskComplete(TutorialTask entity) {
        var view = GetTaskView(entity.Code);
        if (view == null ) {
            return;
        }
        view.OnComplete();
    }

    private void OnTaskBegin(TutorialTask entity) {
        var view = GetTaskView(entity.Code);
        if (view == null ) {
            return;
        }
        view.OnBegin();
    }

    private void OnSectionComplete(TutorialTasksSection entity) {
        var view = GetSectionView(entity.Code);
        if (view == null ) {
            return;
        }
        view.OnComplete();
    }

    private void OnSectionBegin(TutorialTasksSection entity) {
        var view = GetSectionView(entity.Code);
        if( view == null ) {
            return;
        }
        view.OnBegin();
    }
    
    private void OnDestroy(){
        // Mirrors the four subscriptions in Awake, so the model holds no handler for this
        // destroyed view.
        app.model.Tutorial.OnSectionBegin -= this.OnSectionBegin;
        app.model.Tutorial.OnSectionComplete -= this.OnSectionComplete;
        app.model.Tutorial.OnTaskBegin -= this.OnTaskBegin;
        app.model.Tutorial.OnTaskComplete -= this.OnTaskComplete;
    }
}
