/*
 * Represents a sign in the cave quest. Each touch flashes the particle material's tint toward
 * FadeColor and back and plays a sound. Touches on signs not yet checked are reported through
 * OnChecked, and the quest view decides whether the order was right and sets Checked. The material
 * and its starting tint are read once in Awake from the particle system's renderer.
 */
using System;
using DG.Tweening;
using thelab.mvc;
using UnityEngine;

public class CaveQuestItem : View<App>, ICaveInteractable
{
    public event Action<CaveQuestItem> OnChecked = delegate { };

    public bool Checked;
    public bool Active;

    [Header("Animation")]
    public ParticleSystem ParticleSystem;
    public Color FadeColor;
    public float FadeOutTime;
    public Ease FadeOutEase;
    public float FadeInTime;
    public Ease FadeInEase;
    Material _itemMaterial;
    Color _initialColor;

    Sequence _colorChangeSequence;

    public override void Awake()
    {
        base.Awake();

        if (ParticleSystem == null)
        {
            return;
        }

        // Reading material gives this renderer its own material instance, so the flash changes
        // only this sign.
        _itemMaterial = ParticleSystem.GetComponent<Renderer>().material;
        // The starting tint is kept as the colour that every flash returns to.
        _initialColor = _itemMaterial.GetColor("_TintColor");
    }

    public void Interact()
    {
        // The flash and sound play on every touch, even on a sign already checked. Without a
        // particle system there is no material to flash.
        if (_itemMaterial != null)
            CheckAnimation();

        app.controller.Sounds.PlaySoundAndForget("Cave", "CA-Sign");

        if (Checked)
        {
            return;
        }

        OnChecked(this);
    }

    void CheckAnimation()
    {
        // Each flash starts from the initial tint, not the current one, so an interrupted flash
        // jumps back before fading again.
        Color fadeFromCurrent = _initialColor;

        if (_colorChangeSequence != null)
        {
            // Killing the previous sequence stops its update callbacks from writing the tint at
            // the same time as the new one.
            _colorChangeSequence.Kill();
        }

        _colorChangeSequence = DOTween.Sequence();

        // A local colour is tweened through a getter and a setter, and the material is updated on
        // every step. Example: FadeOutTime 0.2 and FadeInTime 0.5 make a 0.7-second flash.
        Tween fadeOut = DOTween.To(
            new DG.Tweening.Core.DOGetter<Color>(() => { return fadeFromCurrent; }),
            new DG.Tweening.Core.DOSetter<Color>((Color c) => { fadeFromCurrent = c; }), FadeColor, FadeOutTime)
                                    .SetEase(FadeOutEase)
                                    .OnUpdate(() =>
                                              {
                                                  _itemMaterial.SetColor("_TintColor", fadeFromCurrent);
                                              });
        _colorChangeSequence.Append(fadeOut);

        Tween fadeIn = DOTween.To(
            new DG.Tweening.Core.DOGetter<Color>(() => { return fadeFromCurrent; }),
            new DG.Tweening.Core.DOSetter<Color>((Color c) => { fadeFromCurrent = c; }), _initialColor, FadeInTime)
            .SetEase(FadeInEase)
            .OnUpdate(() =>
                      {
                          _itemMaterial.SetColor("_TintColor", fadeFromCurrent);
                      });
        // Appending places the fade-in after the fade-out in the same sequence.
        _colorChangeSequence.Append(fadeIn);
    }
}
