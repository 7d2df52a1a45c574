/*
 * Checks whether a named DoozyUI element is among the visible elements, or with Visible off that
 * it is absent. It re-evaluates whenever any element is shown or hidden.
 */
using System.Linq;
using DoozyUI;
using UnityEngine;

public class DoozyElementVisibleTutorialCondition : TutorialCondition {
    public string ElementName;
    public bool Visible = true;

    public override void Awake() {
        base.Awake();
        UIManager.OnElementShow += OnElementStatusChanged;
        UIManager.OnElementHide += OnElementStatusChanged;
    }

    /// <summary>
    /// The UIManager events are static, so they must be unhooked here or they keep calling this
    /// destroyed component.
    /// </summary>
    private void OnDestroy() {
        UIManager.OnElementShow -= OnElementStatusChanged;
        UIManager.OnElementHide -= OnElementStatusChanged;
    }

    private void OnElementStatusChanged(UIElement uiElement) {
        CallConditionUpdated();
    }

    protected override bool IsConditionSatisfied() {
        return Visible
            ? UIManager.GetVisibleUIElementElementNames().Contains(ElementName)
            :!UIManager.GetVisibleUIElementElementNames().Contains(ElementName);
    }
}
