/// <summary>
/// One tutorial step, saved by its TutorialTaskCode.
/// </summary>
public class TutorialTask : TutorialTaskEntity<TutorialTaskCode> {

    public override void Awake() {
        base.Awake();
        app.model.Tutorial.Register(this);
    }

    protected override bool IsCompleteSaved() {
        return app.model.Data.Tutorial.IsTaskComplete(Code);
    }

    protected override void SaveComplete() {
        app.model.Data.Tutorial.CompleteTask(Code);
    }
}
