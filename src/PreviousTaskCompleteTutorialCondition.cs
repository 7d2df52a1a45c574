/*
 * Is satisfied once the task just before this one is complete, counting among the task entities
 * under the same parent. It subscribes to that task's completion event. With no previous task it
 * logs a warning and never becomes satisfied.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class PreviousTaskCompleteTutorialCondition : TutorialCondition {
    private ITaskEntity previousTask;

    private void Awake() {
        var selfTask = gameObject.GetInterfaceInParents<ITaskEntity>();
        if (selfTask != null) {
            var parentTransform = selfTask.transform.parent;
            if (parentTransform) {
                var siblingTasks = parentTransform.GetInterfacesInChildren<ITaskEntity>();
                var selfIndex = siblingTasks.IndexOf(selfTask);
                // IndexOf gives -1 when the task is absent and 0 for the first task; both lead to
                // a negative index, for which ElementAtOrDefault returns null instead of throwing.
                previousTask = siblingTasks.ElementAtOrDefault(selfIndex - 1);

                if (previousTask != null) {
                    previousTask.OnCompleteEvent += (entity) => {
                        CallConditionUpdated();
                    };
                } else {
                    Debug.LogWarning("There is no previous task for " + selfTask.transform.name);
                }
            } else {
                Debug.LogWarning("Thre is no parent for task " + selfTask.transform.name);
            }
        } else {
            Debug.LogError("Failed to get parent task");
        }
    }

    protected override bool IsConditionSatisfied() {
        return previousTask != null
            ? previousTask.IsComplete
            : false;
    }
}
