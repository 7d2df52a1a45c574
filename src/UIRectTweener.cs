using UnityEngine;

/// <summary>
/// Marks a UI rect that pick-up animations tween; nothing reads a member of it.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UIRectTweener : MonoBehaviour
{
}
