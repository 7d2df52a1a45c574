/*
 * Listens for completion of each task in the assigned section and is satisfied when all are
 * complete. With no section it is unsatisfied; a section with no tasks counts as satisfied.
 */
using System.Linq;

public class AllSectionTasksCompleteTutorialCondition : TutorialCondition {
    public TutorialTasksSection Section;

    private void Awake() {
        if (Section != null) {
            foreach (var task in Section.GetTasks()) {
                task.OnComplete.AddListener(CallConditionUpdated);
            }
        }
    }

    protected override bool IsConditionSatisfied() {
        return Section != null
            ? Section.GetTasks().All(t => t.IsComplete)
            : false;
    }
}
