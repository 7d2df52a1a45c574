/*
 * Keeps a requested number of particle-effect copies, cloned from UIEffectPrefab, under this
 * object, and plays or stops all of them together. The particle list is gathered lazily and
 * dropped by Clear, so the next access gathers it again. isVisible records the last Show or Hide,
 * so freshly built effects are put in the same state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;

public class TimerUIEffectsView : View<App>
{
    public RectTransform UIEffectPrefab;

    private bool isVisible;

    private IEnumerable<ParticleSystem> _cachedEffects;

    IEnumerable<ParticleSystem> cachedEffects
    {
        get
        {
            if (_cachedEffects == null)
            {
                // Only active children are gathered. The list is then kept until Clear, so Show
                // still reaches effects that Hide has since deactivated.
                _cachedEffects = gameObject.GetComponentsInChildren<ParticleSystem>(false);
            }

            return _cachedEffects;
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIEffectPrefab.gameObject.SetActive(false);
    }

    public void Show()
    {

        foreach (var effect in cachedEffects)
        {
            effect.gameObject.SetActive(true);
            effect.Play();
        }

        isVisible = true;
    }

    public void Hide()
    {
        foreach (var effect in cachedEffects)
        {
            effect.Stop();
            effect.gameObject.SetActive(false);
        }

        isVisible = false;
    }

    public void SetEffectsCount(int count)
    {
        // If the count is unchanged, the existing effects are kept as they are and go on playing.
        if (cachedEffects.Count() == count)
        {
            return;
        }

        Clear();

        for (int i = 0; i < count; i++)
        {
            InstantiateEffect();
        }

        // The new effects come active; while the effects are hidden they are hidden too.
        if (!isVisible)
        {
            // The new copies are active when created, so they are hidden here if the effects are
            // currently hidden.
            Hide();
        }
    }

    void Clear()
    {
        foreach (Transform child in transform)
        {
            // Every child except the prefab is destroyed; the prefab stays as the template for new
            // copies.
            if (child == UIEffectPrefab)
                continue;

            Destroy(child.gameObject);
        }

        _cachedEffects = null;
    }

    void InstantiateEffect()
    {
        var effect = Instantiate(UIEffectPrefab).transform;
        effect.gameObject.SetActive(true);
        // The copy is activated and then moved under this object. Resetting localScale to 1 undoes
        // any scale change the reparenting caused.
        effect.SetParent(transform);
        effect.localScale = Vector3.one;
    }
}
