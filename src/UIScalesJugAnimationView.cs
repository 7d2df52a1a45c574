/*
 * A pouring jug. RotateDown and RotateUp tween its z angle between the rest rotation and
 * MaxRotationAngle. Emit spreads a particle count over a duration. It uses either an emission rate
 * or single particles, and OnEmit is raised for each single particle. Update aims the particle
 * system at the Cup plus Offset every frame. Awake captures the rest rotation and emission module
 * that Reset and the tweens rely on. Reset stops emission and the rotation tween and restores the
 * rest rotation.
 */
using DG.Tweening;
using ObreMex.SuperInvoke;
using System;
using System.Collections;
using UnityEngine;

public class UIScalesJugAnimationView : MonoBehaviour
{
    [Header("Rotation")]
    public float MaxRotationAngle;
    public Ease RotationEase;

    [Header("Particles")]
    public ParticleSystem Particles;
    /// <summary>
    /// Raised only by the one-particle-at-a-time path, not while the emission rate is set.
    /// </summary>
    public event Action<int> OnEmit = (int a) => { };

    [Header("Follow cup")]
    public UIScalesCupAnimationView Cup;
    public Vector3 Offset;

    /// <summary>
    /// Euler angles captured in Awake; every rotation returns here.
    /// </summary>
    private Vector3 _initialRotation;
    private ParticleSystem.EmissionModule _particlesEmission;
    private Transform _particlesTransform;
    private RectTransform _cachedTransform;
    private Tweener _rotationTweener;

    private void Awake()
    {
        _initialRotation = cachedTransform.localRotation.eulerAngles;
        if (Particles != null)
        {
            _particlesEmission = Particles.emission;
            _particlesTransform = Particles.transform;
        }
    }

    private void Update()
    {
        if (_particlesTransform == null || Cup == null)
        {
            return;
        }
        // Points the particles from their own position toward the cup, shifted by Offset.
        _particlesTransform.forward = Cup.cachedTransform.position - _particlesTransform.position + Offset;
    }

    public void Reset()
    {
        StopAllCoroutines();
        SetEmission(0);
        // Killing the rotation tween stops it from turning the jug away from its rest rotation.
        if (_rotationTweener != null)
        {
            _rotationTweener.Kill();
        }
        // Restored after the kill so the tween cannot overwrite it.
        cachedTransform.localRotation = Quaternion.Euler(_initialRotation);
    }

    public void RotateDown(float duration)
    {
        // Only z changes; x and y keep their rest values.
        var endRotation = new Vector3(_initialRotation.x, _initialRotation.y, MaxRotationAngle);

        // RotateMode.Fast takes the shortest path. SetUpdate(true) runs the tween on unscaled
        // time.
        _rotationTweener = cachedTransform
            .DOLocalRotate(endRotation, duration, RotateMode.Fast)
            .SetEase(RotationEase)
            .SetUpdate(true);
    }

    public void RotateUp(float duration)
    {
        _rotationTweener = cachedTransform
            .DOLocalRotate(_initialRotation, duration, RotateMode.Fast)
            .SetEase(RotationEase)
            .SetUpdate(true);
    }

    public void Emit(int count, float duration)
    {
        // Stops any earlier emission coroutine and its rate so two emissions never overlap.
        StopAllCoroutines();
        SetEmission(0);

        // Above 10 per second the rate is used, so 30 over 2 s runs at 15 per second. At 10 over 2
        // s, or 5 per second, one particle is emitted every 0.2 s instead.
        var particles = count / duration;
        if(particles > 10)
        {
            StartCoroutine(EmissionCoroutine(particles, duration));
        }
        else
        {
            StartCoroutine(FixedEmissionCoroutine(count, duration));
        }
    }

    private void SetEmission(float particlesPerSecond)
    {
        // Sets a constant rate through the emission module captured in Awake.
        _particlesEmission.rate = new ParticleSystem.MinMaxCurve(particlesPerSecond);
    }

    private IEnumerator EmissionCoroutine(float emission, float duration)
    {
        SetEmission(emission);
        // Real-time waits keep emission in step with the unscaled rotation tweens.
        yield return new WaitForSecondsRealtime(duration);
        SetEmission(0);
    }

    /// <summary>
    /// A count of zero emits nothing.
    /// </summary>
    private IEnumerator FixedEmissionCoroutine(int count, float duration)
    {
        var delay = duration / count;
        for (var i = 0; i < count; i++)
        {
            Emit(1);
            yield return new WaitForSecondsRealtime(delay);
        }
    }

    private void Emit(int count)
    {
        Particles.Emit(count);
        OnEmit(count);
    }

    private RectTransform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = gameObject.GetComponent<RectTransform>();
            }
            return _cachedTransform;
        }
    }
}
