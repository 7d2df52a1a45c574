/*
 * Holds a flag that is set and cleared only from outside through the two public methods, each of
 * which reports the change. The context menu item lets the inspector complete it.
 */
using UnityEngine;

public class ProxyTutorialCondition : TutorialCondition {
    private bool isCompleted;

    [ContextMenu("Complete")]
    public void CompleteCondition() {
        isCompleted = true;
        CallConditionUpdated();
    }

    public void UncompleteCondition() {
        isCompleted = false;
        CallConditionUpdated();
    }

    protected override bool IsConditionSatisfied() {
        return isCompleted;
    }
}
