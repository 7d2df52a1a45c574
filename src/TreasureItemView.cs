/*
 * Destroyable 3D treasure with an optional effect instance. Awake creates the effect disabled.
 * DoDestroy hides the visible object, stops new particle emission and removes the whole object
 * after two unscaled seconds. SetSize scales the object uniformly; for example, 2 gives a local
 * scale of (2,2,2).
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class TreasureItemView : Item3DView, IDestroyable
{
    public CrystalTypes Type;
    public GameObject ObjectToHide;
    public GameObject EffectPrefab;

    private float _treasureSize = 1f;

    public GameObject Effect { get; set; }
    protected override float _size { get { return _treasureSize; } }

    public override void Awake()
    {
        base.Awake();

        // Without an effect prefab Effect stays null, and DoDestroy then has no particles to stop.
        if (!EffectPrefab) return;

        Effect = Instantiate(EffectPrefab, cachedTransform);

        Effect.transform.localPosition = Vector3.zero;
        Effect.transform.localRotation = Quaternion.identity;

        Effect.SetActive(false);
    }

    public void SetSize(float size)
    {
        _treasureSize = size;
        cachedTransform.localScale = Vector3.one * _treasureSize;
    }

    public void DoDestroy()
    {
        StartCoroutine(DestroyCoroutine());
    }

    /// <summary>
    /// An emission rate of 0 stops new particles while existing ones finish. The real-time wait
    /// keeps running even when the time scale is 0.
    /// </summary>
    private IEnumerator DestroyCoroutine()
    {
        ObjectToHide.SetActive(false);

        ParticleSystem[] effects = Effect ? Effect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
        foreach (var effect in effects)
        {
            var emission = effect.emission;
            emission.rate = 0;
        }
        yield return new WaitForSecondsRealtime(2f);

        Destroy(gameObject);
    }

    /// <summary>
    /// Picks the first collider in children other than this object's own GetComponent result,
    /// because GetComponentsInChildren also returns colliders on this object.
    /// </summary>
    public override Collider cachedCollider
    {
        get
        {
            if (_cachedCollider == null)
            {
                var selfCollider = this.GetComponent<Collider>();
                _cachedCollider = this.GetComponentsInChildren<Collider>().FirstOrDefault(c => c != selfCollider);
            }

            return _cachedCollider;
        }
    }
}
