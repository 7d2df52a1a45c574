/*
 * Scales one switcher element through a single tween at a time, using a lazily cached
 * RectTransform. Each scale call kills the running tween first, so a new target replaces the old
 * one instead of competing with it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class UILayoutSwitchElement : MonoBehaviour
{
    private Vector3 _initialScale;
    private Tweener _scaleTweener;
    private List<ParticleSystem> _cachedParticleSystems;
    private RectTransform _cachedRectTransform;

    void Start()
    {
        _initialScale = cachedRectTransform.localScale;
    }

    public void ResetScale(float time = 0, Ease ease = Ease.Linear)
    {
        if (_scaleTweener != null)
        {
            _scaleTweener.Kill();
        }

        // Resets to unit scale, whatever the element's starting scale was.
        _scaleTweener = cachedRectTransform.DOScale(Vector3.one, time).SetEase(ease);

    }

    public void SetScale(float scale, float time = 0, Ease ease = Ease.Linear)
    {
        if (_scaleTweener != null)
        {
            _scaleTweener.Kill();
        }

        // Example: a scale of 1.2 tweens all three axes to 1.2 over the given time.
        _scaleTweener = cachedRectTransform.DOScale(Vector3.one * scale, time).SetEase(ease);
    }

    public RectTransform cachedRectTransform
    {
        get
        {
            if (_cachedRectTransform == null)
            {
                // The cast yields null when the object has no RectTransform; the null check then
                // retries on the next access.
                _cachedRectTransform = transform as RectTransform;
            }

            return _cachedRectTransform;
        }
    }

    List<ParticleSystem> cachedParticleSystems
    {
        get
        {
            if (_cachedParticleSystems == null)
                _cachedParticleSystems = gameObject.GetComponentsInChildren<ParticleSystem>().ToList();
            return _cachedParticleSystems;
        }
    }
}
