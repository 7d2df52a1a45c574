/*
 * Is satisfied when all of the assigned tasks are complete, or in any other mode when at least one
 * is. Empty slots in the array are ignored, and the condition is re-checked on each task's
 * completion.
 */
using System.Linq;
using UnityEngine;

public class TasksCompleteTutorialCondition : TutorialCondition {

    [Space(10), SerializeField]
    private TutorialTask[] _tutorialTasks;

    public CheckMode Mode;

    public System.Collections.Generic.IEnumerable<TutorialTask> GetTasks() {
        return _tutorialTasks.Where(t => t != null);
    }

    private void Awake() {
        foreach (var task in GetTasks()) {
            task.OnComplete.AddListener(CallConditionUpdated);
        }
    }

    protected override bool IsConditionSatisfied() {
        // An array with only empty slots counts as misconfigured.
        if (!GetTasks().Any()) {
            throw new ConditionInvalidException("No target tasks set for condition");
        }

        return Mode == CheckMode.All
            ? GetTasks().All(t => t.IsComplete)
            : GetTasks().Any(t => t.IsComplete);
    }
}
