/*
 * Per-item cover effect built from the current cover resource: a looping effect and an explosion
 * effect, both instantiated as children on the first successful Initialize. Show turns the effect
 * on. Hide swaps the effect for the explosion and, when given a callback, waits one second, turns
 * the explosion off and then calls it. HideImmediately switches both effects off without a
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class ItemCoverView : thelab.mvc.View<App>
{
    private GameObject _effect;
    private GameObject _explosionEffect;
    private bool _initialized;

    private Renderer _cachedEffectRenderer;

    private float _size = 1f;

    public GameObject ExplosionEffect
    {
        get
        {
            return _explosionEffect;
        }
    }

    public void Initialize()
    {
        // Marked as initialized only when a cover resource exists, so a call made with no current
        // cover can be retried later.
        if (_initialized) return;

        var cover = app.model.Game.Covers.CurrentCover.Resource;
        if (cover == null)
        {
            return;
        }

        _initialized = true;
        _effect = InstantiateEffect(cover.EffectPrefab);
        _cachedEffectRenderer = _effect.GetComponent<Renderer>();

        _explosionEffect = InstantiateEffect(cover.ExplosionEffectPrefab);
        _explosionEffect.SetActive(false);
    }

    public void Show()
    {
        if (_effect != null)
        {
            _effect.SetActive(true);
        }

        if (_explosionEffect != null)
        {
            _explosionEffect.SetActive(false);
        }
    }

    /// <summary>
    /// With no effect, or an inactive one, there is nothing to explode, so the callback runs at
    /// once. Otherwise the running hide coroutine, along with every other coroutine on this
    /// component, is stopped before a new one starts.
    /// </summary>
    public void Hide(Action callback)
    {
        if (_effect == null || !_effect.activeSelf)
        {
            if (callback != null)
                callback();
            return;
        }

        StopAllCoroutines();
        StartCoroutine(HideCoroutine(callback));
    }

    public void HideImmediately()
    {
        if (_effect != null)
        {
            _effect.SetActive(false);
        }

        if (_explosionEffect != null)
        {
            _explosionEffect.SetActive(false);
        }
    }

    private IEnumerator HideCoroutine(Action callback)
    {
        if (_effect != null)
        {
            _effect.SetActive(false);
        }

        if (_explosionEffect != null)
        {
            _explosionEffect.SetActive(true);
        }

        // Without a callback the coroutine ends here, and the explosion stays active until Show or
        // HideImmediately is called.
        if (callback == null)
        {
            yield break;
        }

        if (_explosionEffect == null)
        {
            callback();
            yield break;
        }

        yield return new WaitForSeconds(1f);

        _explosionEffect.SetActive(false);
        callback();
    }

    /// <summary>
    /// Parents the copy here at zero local offset and scales it by _size, which is 1.
    /// </summary>
    private GameObject InstantiateEffect(GameObject effectGameObject)
    {
        GameObject gameObject = Instantiate(effectGameObject);
        gameObject.transform.SetParent(transform);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one * _size;
        return gameObject;
    }

    public void SetLayer(int layer)
    {
        if (_effect != null)
        {
            _effect.gameObject.layer = layer;
        }

        if (_explosionEffect != null)
        {
            _explosionEffect.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Sets the effect renderer's GameObject layer from the given layer name. The explosion is left
    /// unchanged, and nothing happens before Initialize.
    /// </summary>
    public void SetSortingLayer(string sortingLayer)
    {
        if (cachedEffectRenderer == null)
            return;

        cachedEffectRenderer.gameObject.layer = LayerMask.NameToLayer(sortingLayer);
    }

    public Renderer cachedEffectRenderer
    {
        get { return _cachedEffectRenderer; }
    }
}
