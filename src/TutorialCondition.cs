using System;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Base of tutorial conditions. A subclass reports each change with CallConditionUpdated, and
/// listeners (task entities, condition groups) then ask IsSatisfied again.
/// </summary>
public abstract class TutorialCondition : View<App> {
    public event Action OnUpdate = () => { };

    protected void CallConditionUpdated() {
        OnUpdate();
    }

    /// <summary>
    /// A misconfigured condition is logged and counts as not satisfied.
    /// </summary>
    public bool IsSatisfied() {
        try {
            return IsConditionSatisfied();
        } catch (ConditionInvalidException e) {
            Debug.LogError(e.Message, this);
            return false;
        }
    }

    protected abstract bool IsConditionSatisfied();
}
