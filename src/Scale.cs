/*
 * Tweens the transform's uniform scale between two values with DOTween, forward or back, each with
 * its own ease.
 */
using DG.Tweening;
using UnityEngine;

public class Scale : MonoBehaviour
{
    public float StartScale, EndScale;
    public Ease ScaleEase, ReverseScaleEase;
    
    public void DoScale(float duration)
    {
        // Snapping to the start size first means each tween begins there whatever the current
        // scale. For example, StartScale 0 and EndScale 1 grows the object from nothing to full
        // size.
        transform.localScale = Vector3.one * StartScale;
        transform.DOScale(Vector3.one * EndScale, duration)
            .SetEase(ScaleEase);
    }
    
    public void DoReverseScale(float duration)
    {
        transform.localScale = Vector3.one * EndScale;
        transform.DOScale(Vector3.one * StartScale, duration)
            .SetEase(ReverseScaleEase);
    }

    /// <summary>
    /// Unity also calls Reset when the component is reset in the editor.
    /// </summary>
    public void Reset() => transform.localScale = Vector3.one * StartScale;
}
