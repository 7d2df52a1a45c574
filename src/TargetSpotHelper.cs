/*
 * Reports whether any of a set of transforms projects inside a given viewport rect of the main
 * camera.
 */
using UnityEngine;

public class TargetSpotHelper : MonoBehaviour
{
	public Transform[] Objects;
	
	/// <summary>
	/// Scratch values shared by the helpers: worldPosition must be set before worldToViewport, and
	/// localPos before isVisible.
	/// </summary>
	Vector2 localPos;
	Vector3 worldPosition;
	
	/// <summary>
	/// Returns true at the first object whose viewport point lies in viewportRect, and false when
	/// none does or Objects is empty.
	/// </summary>
	public bool SomeIsVisible (RectTransform rectTransform, Rect viewportRect)
	{
		for (int i = 0; i < Objects.Length; i++)
		{
			worldPosition = Objects[i].position;
			localPos = worldToViewport(rectTransform);
            if (isVisible(viewportRect))
            {
                return true;
            }
        }

        return false;
	}

	Vector2 worldToViewport(RectTransform rectTransform)
	{
		return Camera.main.WorldToViewportPoint(worldPosition);
	}

	bool isVisible(Rect targetRect)
	{
		return targetRect.Contains(localPos);
	}

	float getTargetDot(Transform target)
    {
		return Vector3.Dot(getToTargetDirection(target), Camera.main.transform.forward);
	}

	Vector3 getToTargetDirection(Transform target)
	{
        return (target.position - Camera.main.transform.position).normalized;
    }
}
