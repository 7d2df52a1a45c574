/*
 * Holds when a UI widget's visibility matches the Visible flag, reporting an update each time the
 * widget is shown or hidden.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIWidgetVisibleTutorialCondition : TutorialCondition
{
	public UIWidget Widget;
	public bool Visible = true;

	public override void Awake()
	{
		base.Awake();
		Widget.onShow.AddListener(OnElementStatusChanged);
		Widget.onHide.AddListener(OnElementStatusChanged);
	}

	private void OnDestroy()
	{
		Widget.onShow.RemoveListener(OnElementStatusChanged);
		Widget.onHide.RemoveListener(OnElementStatusChanged);
	}

	private void OnElementStatusChanged()
	{
		CallConditionUpdated();
	}

	protected override bool IsConditionSatisfied()
	{
		// With Visible false, a hidden widget satisfies the condition.
		return Visible ? Widget.isVisible : !Widget.isVisible;
	}
}
