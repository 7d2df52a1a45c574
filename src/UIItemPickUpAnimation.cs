/*
 * Shows a picked-up item's sprite and plays a short grow-and-shrink pop on its RectTransform, then
 * reports back through a callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (Image))]
[RequireComponent(typeof (UIRectTweener))]
public class UIItemPickUpAnimation : MonoBehaviour
{
    private Image _imageCashed;

    private UIRectTweener _rectTweener;

    public Image ImageCashed {
        get {
            if (_imageCashed == null)
            {
                _imageCashed = GetComponent<Image>();
            }

            return _imageCashed;
        }
    }

    public UIRectTweener RectTweener {
        get {
            if (_rectTweener == null)
            {
                _rectTweener = GetComponent<UIRectTweener>();
            }

            return _rectTweener;
        }
    }

    public void Initialize(IItemResource item)
    {
        // Only sprite items can be shown; any other resource, or null, returns early and leaves
        // the previous sprite in place.
        SpriteItemResource spriteItemResource = item as SpriteItemResource;
        
        if(spriteItemResource == null)
            return;
        
        ImageCashed.sprite = spriteItemResource.Sprite;

    }

    public void AddAnimation(Action callback)
    {
        // Grows to 120% over 0.25 s with an ease-in, then shrinks back as the callback runs; a
        // tween keeps one OnComplete, so both are in it.
        GetComponent<RectTransform>().DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.InCubic).OnComplete(() =>
                       {
                           GetComponent<RectTransform>().DOScale(Vector3.one, 0.25f).SetEase(Ease.OutCubic);
                           // The callback fires right after the shrink tween starts, about 0.25 s
                           // after the call, not when the scale is back to 1.
                           callback();
                       });
    }
}
