using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves its RectTransform's anchored position to a target over time. Unscaled time is used, so
/// menus still scroll while the game is paused.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UIMovingElement : MonoBehaviour
{
    private RectTransform _rectCashed;

    public RectTransform RectCashed
    {
        get
        {
            if (_rectCashed == null)
                _rectCashed = GetComponent<RectTransform>();

            return _rectCashed;
        }
    }

    /// <summary>
    /// The move starts from wherever the rect is once the delay has passed; callback runs when
    /// the target is reached.
    /// </summary>
    public void MoveTo(Vector2 position, float duration, Action callback, float delay)
    {
        StartCoroutine(MoveCoroutine(position, duration, callback, delay));
    }

    private IEnumerator MoveCoroutine(Vector2 position, float duration, Action callback, float delay)
    {
        if (delay > 0f)
            yield return new WaitForSecondsRealtime(delay);

        Vector2 start = RectCashed.anchoredPosition;
        float time = 0f;
        while (time < duration)
        {
            RectCashed.anchoredPosition = Vector3.Lerp(start, position, time / duration);
            yield return null;
            time += Time.unscaledDeltaTime;
        }
        RectCashed.anchoredPosition = position;

        if (callback != null)
            callback();
    }
}
