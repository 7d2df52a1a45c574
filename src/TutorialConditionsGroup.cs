/*
 * Combines child tutorial conditions into one that holds when all or any hold, relaying each
 * child's update as its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialConditionsGroup : TutorialCondition
{
	[Space(10)]
	[SerializeField]
	private TutorialCondition[] _tutorialConditions;
	
	public enum GroupMode
	{
		All,
		Any
	}

	public GroupMode Mode;

	public IEnumerable<TutorialCondition> GetConditions()
	{
		// Null slots are skipped; with none left, All gives true and Any false.
		return _tutorialConditions.Where(c => c != null);
	}

	private void Awake()
	{
		foreach (var condition in GetConditions())
		{
			condition.OnUpdate += CallConditionUpdated;
		}
	}

	protected override bool IsConditionSatisfied()
	{
        if (Mode == GroupMode.All)
            return GetConditions().All(c => c.IsSatisfied());

        return GetConditions().Any(c => c.IsSatisfied());
	}
}
