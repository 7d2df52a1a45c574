/*
 * A cup fill display. Setting ObjectsCount picks one of FillingSprites by dividing the count by
 * ObjectsPerSprite, or hides the image at zero. AnimateFilling tweens that count with DOTween on
 * unscaled time, and Update keeps the rect pointing upward every frame.
 */
using DG.Tweening;
using ObreMex.SuperInvoke;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIScalesCupAnimationView : MonoBehaviour
{
    public Image FillingImage;
    public List<Sprite> FillingSprites = new List<Sprite>();
    public int ObjectsPerSprite = 20;

    private int _objectsCount;
    private Tweener _tweener;
    private RectTransform _cachedTransform;

    public int ObjectsCount
    {
        get
        {
            return _objectsCount;
        }
        set
        {
            _objectsCount = value;

            // Zero hides the image but leaves the last sprite assigned.
            if (_objectsCount == 0)
            {
                FillingImage.enabled = false;
                return;
            }

            // With 20 per sprite, a count of 45 gives index 2. A count of 500 with 5 sprites
            // clamps to 4. With no sprites the index becomes -1, and ElementAtOrDefault returns
            // null.
            var index = _objectsCount / ObjectsPerSprite;
            index = Mathf.Clamp(index, 0, FillingSprites.Count - 1);
            FillingImage.sprite = FillingSprites.ElementAtOrDefault(index);
            FillingImage.SetNativeSize();
            FillingImage.enabled = true;
        }
    }

    public void Reset()
    {
        if (_tweener != null)
        {
            // Killing the tween first keeps it from writing a count after the reset.
            _tweener.Kill();
        }
        FillingImage.enabled = false;
        ObjectsCount = 0;
    }


    public void AnimateFilling(int count, float duration)
    {
        // The setter runs on every tween step, so the sprite changes as the count passes each
        // ObjectsPerSprite boundary. SetUpdate(true) makes the tween ignore Time.timeScale.
        _tweener = DOTween.To(
      () => ObjectsCount,
      c =>
      {
          ObjectsCount = c;
      },
      count,
      duration
  ).SetUpdate(true);
    }

    private void Update()
    {
        // Resets the up direction every frame so the cup stays upright whatever its parent's
        // rotation.
        cachedTransform.up = Vector3.up;
    }

    public RectTransform cachedTransform
    {
        get
        {
            if(_cachedTransform == null)
            {
                _cachedTransform = gameObject.GetComponent<RectTransform>();
            }
            return _cachedTransform;
        }
    }
}
