/*
 * Holds once a given tutorial section's task is complete, reporting an update whenever that task
 * fires its completion event.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialSectionCompletedCondition : TutorialCondition
{
	public TutorialSectionCode TaskRequired;

	public override void Awake()
	{
		base.Awake();
		app.model.Tutorial.GetTaskEntity<TutorialSectionCode>(TaskRequired).OnComplete.AddListener(OnElementStatusChanged);
	}

	private void OnDestroy()
	{
		// Unhooks the Awake listener so the task no longer calls into this destroyed component.
		app.model.Tutorial.GetTaskEntity<TutorialSectionCode>(TaskRequired).OnComplete.RemoveListener(OnElementStatusChanged);
	}

	private void OnElementStatusChanged()
	{
		CallConditionUpdated();
	}

	protected override bool IsConditionSatisfied()
	{
		return app.model.Tutorial.GetTaskEntity<TutorialSectionCode>(TaskRequired).IsComplete;
	}
}
