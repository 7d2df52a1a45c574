/*
 * Records which tutorial sections and tasks are complete, handling each completion once. The first
 * call logs an analytics event, appends the code and calls CallOnUpdate, and repeat calls return
 * at once. Initialize must supply the data before any query.
 */
using System.Linq;
using UnityEngine;

public class TutorialDataModel : AbstractSavableDataModel<TutorialData>
{
    [SerializeField] private TutorialData _data;

    public TutorialDataModel()
    {
        
    }

    public void CompleteSection(TutorialSectionCode code)
    {
        // Checking first keeps both the analytics event and the list entry to one per code.
        if (IsSectionComplete(code))
        {
            return;
        }
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.tutorial_section_complete.ToString(), AnalyticsModel.Parameters.name.ToString(), code.ToString());
        _data.CompletedSections.Add(code);
        CallOnUpdate();
    }

    public bool IsSectionComplete(TutorialSectionCode code)
    {
        return _data.CompletedSections.Any(s => s == code);
    }
    
    public void CompleteTask(TutorialTaskCode code)
    {
        if (IsTaskComplete(code))
        {
            return;
        }
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.tutorial_task_complete.ToString(), AnalyticsModel.Parameters.name.ToString(), code.ToString());
        _data.CompletedTasks.Add(code);
        CallOnUpdate();
    }

    public bool IsTaskComplete(TutorialTaskCode code)
    {
        return _data.CompletedTasks.Any(s => s == code);
    }

    public override string Key => "TUTORIAL";

    public override TutorialData GetData()
    {
        return _data;
    }

    public override TutorialData GetDefaultData()
    {
        // A fresh save starts with no completed sections or tasks.
        return new TutorialData();
    }

    public override void Initialize(TutorialData data)
    {
        _data = data;
    }
}
