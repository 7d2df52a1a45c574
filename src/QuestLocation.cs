/*
 * A Location subtype that adds nothing; its constructor only calls the base one.
 */
using UnityEngine;

public class QuestLocation : Location 
{
	public QuestLocation () : base ()
	{

	}
}
