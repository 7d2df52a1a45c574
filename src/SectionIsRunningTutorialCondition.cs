/// <summary>
/// Is satisfied while the assigned section is running. It is re-checked when the section begins and
/// throws when no section is set.
/// </summary>
public class SectionIsRunningTutorialCondition : TutorialCondition {
    public TutorialTasksSection Section;

    private void Awake() {
        Section.OnBegin.AddListener(CallConditionUpdated);
    }

    protected override bool IsConditionSatisfied() {
        if (Section == null) {
            throw new ConditionInvalidException("Section is not set");
        }

        return Section.IsRunning;
    }
}
