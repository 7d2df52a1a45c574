/*
 * Calls one callback with this GameObject when it is destroyed. CallOnDestroy replaces any earlier
 * handlers, and an exception thrown by the callback is logged.
 */
using System;
using UnityEngine;

public class DestroyNotifier : MonoBehaviour
{
	public event Action<GameObject> OnDestroyEvent;

	public void CallOnDestroy(Action<GameObject> callback)
	{
		OnDestroyEvent = callback;
	}

	private void OnDestroy()
	{
		if (OnDestroyEvent == null) return;
		try
		{
			OnDestroyEvent(gameObject);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
}
