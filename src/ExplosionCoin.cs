/*
 * Spawned coin that hands its own screen position to the HUD coin widget for a pickup animation
 * and later tears itself down. Start forces the particle effect to loop. DoDestroy hides the
 * visible root at once, stops new particle emission so live particles fade out, then destroys the
 * object after two unscaled seconds.
 */
using DG.Tweening;
using System.Collections;
using thelab.mvc;
using UnityEngine;

public class ExplosionCoin : View<App>, IDestroyable
{
    [SerializeField]
    private GameObject _root;
    public GameObject Effect;
    private Transform _cachedTransform;

	void Start ()
	{
		var effect = Effect.GetComponent<ParticleSystem>();
		// The particle system is optional, so looping is set only when the component exists.
		if (effect)
		{
		    effect.loop = true;
		}
	}

    public void Pickup()
    {
        // Converts the world position into a point in the panel canvas rect, so the HUD animation
        // starts where the coin appears on screen.
        var point = cachedTransform.position.ToCanvasPoint(Camera.main, app.view.Panels.CanvasRect);
        // Asks for an animation of exactly one coin and passes an empty completion callback.
        app.view.Panels.GetPanel<MainHUDPanel>().CoinsWidget.PickUpCoinsAnimation(
            transform,
            1,
            point,
            () => { });
    }

    private Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null) { _cachedTransform = transform; }
            return _cachedTransform;
        }
    }

    public void DoDestroy()
    {
        StartCoroutine(DestroyCoroutine());
    }

    private IEnumerator DestroyCoroutine()
    {
        _root.SetActive(false);
        var effects = Effect.GetComponentsInChildren<ParticleSystem>();
        foreach (var effect in effects)
        {
            var emission = effect.emission;
            // A zero rate stops new particles while existing ones play out, which the two-second
            // wait below allows time for.
            emission.rate = 0f;
        }

        // Realtime wait, so teardown still finishes when the time scale is zero.
        yield return new WaitForSecondsRealtime(2f);

        Destroy(gameObject);
    }
}
