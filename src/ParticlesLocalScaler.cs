using System.Collections.Generic;
using UnityEngine;

public class ParticlesLocalScaler : MonoBehaviour
{
    [SerializeField]
    private bool _activateLocalScaleDefault = false;

    private IEnumerable<ParticleSystem> _innerParticles;

    public IEnumerable<ParticleSystem> ParticlesCached
    {
        get
        {
            // GetComponentsInChildren includes this object. The list is taken once, so particle
            // systems added later are not scaled.
            if (_innerParticles == null) { _innerParticles = GetComponentsInChildren<ParticleSystem>(); }
            return _innerParticles;
        }
    }

    public ParticleSystemRenderer Renderer
    {
        get { return (ParticleSystemRenderer)GetComponent<Renderer>(); }
    }

    public float UIScale;
    public float Duration;

    // The scale the renderer scales were last multiplied by; it starts at 1, their own values.
    private float _appliedScale = 1f;

    private void Start()
    {
        if (_activateLocalScaleDefault) { ActivateLocalScale(); }
    }

    private void ActivateLocalScale()
    {
        foreach (var item in ParticlesCached)
        {
            item.scalingMode = ParticleSystemScalingMode.Local;
        }
    }

    public void SetLocalScale(float scale)
    {
        ActivateLocalScale();
        var factor = scale / _appliedScale;
        _appliedScale = scale;

        foreach (var item in ParticlesCached)
        {
            // The transform scale is set outright, and the renderer scales become their own values
            // times scale. Calling this with 2 twice gives a localScale of 2 and a lengthScale twice
            // the original.
            item.transform.localScale = Vector3.one * scale;

            // The cast throws if the renderer is not a ParticleSystemRenderer.
            var renderer = (ParticleSystemRenderer)item.GetComponent<Renderer>();
            renderer.cameraVelocityScale *= factor;
            renderer.lengthScale *= factor;
            renderer.velocityScale *= factor;
        }
    }
}
