/*
 * Is satisfied while the target GameObject is active in the hierarchy, meaning it and all its
 * parents are active. It puts an ActiveNotifier on the target so each activation or deactivation
 * reports a change, and it removes those listeners on destroy. An unset target logs a warning at
 * startup and throws ConditionInvalidException when evaluated.
 */
using UnityEngine;

public class ObjectIsActiveTutorialCondition : TutorialCondition {
    public GameObject Target;

    private void Awake() {
        if (Target) {
            var notifier = Target.AddMissingComponent<ActiveNotifier>();
            notifier.OnBecomeActive.AddListener(CallConditionUpdated);
            notifier.OnBecomeInactive.AddListener(CallConditionUpdated);
        } else {
            Debug.LogWarning("Target for condition is not set", this);
        }
    }

    private void OnDestroy() {
        var notifier = Target ? Target.GetComponent<ActiveNotifier>() : null;
        if (notifier) {
            notifier.OnBecomeActive.RemoveListener(CallConditionUpdated);
            notifier.OnBecomeInactive.RemoveListener(CallConditionUpdated);
        }
    }

    protected override bool IsConditionSatisfied() {
        if (Target == null) {
            throw new ConditionInvalidException("Target is not set");
        }

        return Target.activeInHierarchy;
    }
}
