/*
 * Widens and restores the camera's field of view with DOTween. Awake records the starting FOV,
 * EnableFocusFilter tweens to IncreasedFOV, and DisableFocusFilter tweens back to the recorded
 * value, both over FocusFadeDuration using FocusFadeEase.
 */
using DG.Tweening;
using UnityEngine;
using thelab.mvc;

public class PlayerCameraEffectsView : View<App>
{
    [Header("Focus effect")]
    public float FocusSize;
    public float FocusFadeDuration;
    public Ease FocusFadeEase;

    [Header("Field of view")]
    public float IncreasedFOV;
    private float _initialFOV;

    private Camera _cachedCamera;
    #region properties

    private Camera cachedCamera
    {
        get
        {
            if (_cachedCamera ==null)
            {
                // Adds a Camera when none is present, so Awake always has a field of view to
                // record.
                _cachedCamera = gameObject.AddMissingComponent<Camera>();
            }
            return _cachedCamera;
        }
    }
    #endregion
    public override void Awake()
    {
        base.Awake();
        _initialFOV = cachedCamera.fieldOfView;
    }

    public void EnableFocusFilter()
    {
        DOTween.To
        (
            () => cachedCamera.fieldOfView, fov => cachedCamera.fieldOfView = fov, IncreasedFOV,
            FocusFadeDuration
        ).SetEase(FocusFadeEase);
    }

    public void DisableFocusFilter()
    {
        // Each call starts a new tween from the current FOV, so disabling partway through an
        // enable begins from wherever that fade had reached.
        DOTween.To
        (
            () => cachedCamera.fieldOfView, fov => cachedCamera.fieldOfView = fov, _initialFOV,
            FocusFadeDuration
        ).SetEase(FocusFadeEase);
    }
}
