/// <summary>
/// Is satisfied when the assigned tutorial task is complete and is re-checked on that task's
/// completion event. Evaluating without a task throws ConditionInvalidException.
/// </summary>
public class TaskCompleteTutorialCondition : TutorialCondition {
    public TutorialTask TutorialTask;

    private void Awake() {
        if (TutorialTask != null) {
            TutorialTask.OnComplete.AddListener(CallConditionUpdated);
        }
    }

    protected override bool IsConditionSatisfied() {
        if (TutorialTask == null) {
            throw new ConditionInvalidException("Target task is not set");
        }

        return TutorialTask.IsComplete;
    }
}
