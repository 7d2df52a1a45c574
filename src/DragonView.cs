using thelab.mvc;
using UnityEngine;

/// <summary>
/// A dragon model in the scene or a menu: its animator, and the body and eye renderers that take a
/// skin's materials.
/// </summary>
public class DragonView : View<App>
{
    [SerializeField] protected Animator _dragonAnimator;

    [SerializeField] private Renderer[] _bodyRenderers;
    [SerializeField] private Renderer[] _eyesRenderers;

    private Transform _cachedTransform;

    /// <summary>
    /// Drives the animator's IsStaying flag: a staying dragon idles in place.
    /// </summary>
    public bool IsStaying
    {
        set { _dragonAnimator.SetBool("IsStaying", value); }
    }

    /// <summary>
    /// Puts on the dragon's current skin.
    /// </summary>
    public virtual void Initialize(DragonModel dragon)
    {
        SetSkin(dragon.SkinResource);
    }

    /// <summary>
    /// A null skin (a dragon resource without skins) leaves the materials as they are.
    /// </summary>
    public void SetSkin(DragonSkinResource skin)
    {
        if (skin == null)
        {
            return;
        }

        foreach (var body in _bodyRenderers)
        {
            body.sharedMaterial = skin.GetMaterial();
        }

        foreach (var eyes in _eyesRenderers)
        {
            eyes.sharedMaterial = skin.GetEyesMaterial();
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }

            return _cachedTransform;
        }
    }
}
