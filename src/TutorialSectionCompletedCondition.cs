using UnityEngine;
using UnityEngine.Events;

public class TutorialSectionCompletedCondition : TutorialCondition
{
	public TutorialSectionCode TaskRequired;

	/// <summary>
	/// Subscribes to the section's completion so the tutorial re-checks this condition when it
	/// finishes.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		TutorialTaskEntity<TutorialSectionCode> task = app.model.Tutorial.GetTaskEntity<TutorialSectionCode>(TaskRequired);
		task.OnComplete.AddListener(OnElementStatusChanged);
	}

	private void OnDestroy()
	{
		// Looks the task up again by code to unsubscribe the same listener added in Awake.
		TutorialTaskEntity<TutorialSectionCode> task = app.model.Tutorial.GetTaskEntity<TutorialSectionCode>(TaskRequired);
		task.OnComplete.RemoveListener(OnElementStatusChanged);
	}

	private void OnElementStatusChanged()
	{
		CallConditionUpdated();
	}

	protected override bool IsConditionSatisfied()
	{
		var task = app.model.Tutorial.GetTaskEntity<TutorialSectionCode>(TaskRequired);
		return task.IsComplete;
	}
}
