using System.Collections.Generic;

/// <summary>
/// A group of tutorial tasks, the TutorialTask objects under it, saved by its TutorialSectionCode.
/// </summary>
public class TutorialTasksSection : TutorialTaskEntity<TutorialSectionCode> {

    public override void Awake() {
        base.Awake();
        app.model.Tutorial.Register(this);
    }

    /// <summary>
    /// Inactive tasks are included, in hierarchy order.
    /// </summary>
    public IEnumerable<TutorialTask> GetTasks() {
        return GetComponentsInChildren<TutorialTask>(true);
    }

    protected override bool IsCompleteSaved() {
        return app.model.Data.Tutorial.IsSectionComplete(Code);
    }

    protected override void SaveComplete() {
        app.model.Data.Tutorial.CompleteSection(Code);
    }
}
