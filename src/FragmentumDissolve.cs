/*
 * Animates a 0–1 shader float on the first child MeshRenderer's shared material with DOTween.
 * Dissolve tweens the value to 1 and raises OnDissolved, and ReverseDissolve tweens it to 0 and
 * raises OnReverseDissolved. Only one tween is kept in _fragmentumTweener, and each start kills
 * the previous one, so a new call continues from the current value instead of competing with it.
 * Reset kills the tween and sets the value back to 0.
 */
using UnityEngine;

using UnityEngine.Events;
using DG.Tweening;

public class FragmentumDissolve : MonoBehaviour
{
    public UnityEvent OnDissolved;
    public UnityEvent OnReverseDissolved;

    public Ease DissolveEase;

    private Tweener _fragmentumTweener;

    private float _fragmentumValue;
    public float fragmentumValue
    {
        get { return _fragmentumValue; }
        set
        {
            // Clamping stores an overshooting eased value as 0 or 1. Writing to sharedMaterial
            // changes the value for every renderer using that material.
            _fragmentumValue = Mathf.Clamp(value, 0, 1);
            cachedMeshRenderer.sharedMaterial.SetFloat("V_FR_Fragmentum", _fragmentumValue);
        }
    }

    private MeshRenderer _cachedMeshRenderer;
    public MeshRenderer cachedMeshRenderer
    {
        get
        {
            if (_cachedMeshRenderer == null) { _cachedMeshRenderer = this.gameObject.GetComponentInChildren<MeshRenderer>(); }
            return _cachedMeshRenderer;
        }
    }

    private Transform _cachedTransform;
    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null) { _cachedTransform = this.transform; }
            return _cachedTransform;
        }
    }

    public void Dissolve(float duration)
    {
        cachedMeshRenderer.enabled = true;

        if (_fragmentumTweener != null)
            _fragmentumTweener.Kill();

        _fragmentumTweener = DOTween.To(() => fragmentumValue, v => fragmentumValue = v, 1, duration);
        _fragmentumTweener.SetEase(DissolveEase);
        _fragmentumTweener.OnComplete(() =>
        {
            OnDissolved.Invoke();
        });
    }

    public void ReverseDissolve(float duration)
    {
        if (_fragmentumTweener != null)
            _fragmentumTweener.Kill();

        _fragmentumTweener = DOTween.To(() => fragmentumValue, v => fragmentumValue = v, 0, duration);
        _fragmentumTweener.SetEase(DissolveEase);
        _fragmentumTweener.OnComplete(() =>
        {
            OnReverseDissolved.Invoke();
        });
    }


    public void Reset()
    {
        // A running tween would write the value again and raise its event, undoing the reset.
        if (_fragmentumTweener != null)
            _fragmentumTweener.Kill();

        fragmentumValue = 0;
        cachedMeshRenderer.enabled = true;
    }
}
