/*
 * Shows the player's coin count and animates coin pickups flying to it. When AutoUpdate is on,
 * currency add and spend events refresh the count from the model. Every count change goes through
 * SetCoinsCount, which keeps the shown value in _coins and passes text updates to CoinsText.
 * PickUpCoinsAnimation flies a coin object to IncomePosition, then adds the count and blinks
 * ScalableObject. IncreaseAccumulate instead counts the display up over time between ScaleIn and
 * ScaleOut. All tweens here use SetUpdate(true), so they ignore the time scale.
 */
using DG.Tweening;
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine;

public class UICoinsWidget : View<App>
{
    public bool AutoUpdate = true;
    public bool AnimatedAutoUpdate;
    public UICurrencyPopUpWidget CoinsText;

    [Header("Scalable transform")]
    public RectTransform ScalableObject;

    [Header("Animation parameters")]
    public float BlinkTime;
    public float BlinkScale;

    /// <summary>
    /// This is the last count passed to CoinsText. It can run ahead of the currency model, because
    /// AddCoinsCount adds to it without touching the model.
    /// </summary>
    private int _coins;

    public float DistanceFromCamera = 90;

    #region AnimatedMovable
    [Header("Movable animations")]
    public float MoveDuration;
    /// <summary>
    /// AnimateMovement reads entries 0 and 1 as the X and Y curves, so at least two entries are
    /// needed.
    /// </summary>
    public List<AnimationCurve> RandomEases;
    public Transform IncomePosition;
    #endregion

    [Header("Bonus Widget")]
    public GameObject BonusWidget;
    public Vector2 BonusWidgetOffset;

    /// <summary>
    /// Captured in Awake; every blink and ScaleOut returns to this scale rather than to unit scale.
    /// </summary>
    private Vector3 _initialScale;
    private UIWidget _cachedWidget;


    public int Coins
    {
        get { return _coins; }
        // Both setters go through SetCoinsCount and differ only in the animation flag, which lets
        // IncreaseAccumulate tween CoinsAnimatedSet.
        set { SetCoinsCount(value, false); }
    }

    public int CoinsAnimatedSet
    {
        get { return _coins; }
        set { SetCoinsCount(value, true); }
    }
    public bool isAnimationPlaying { get; private set; }

    public override void Awake()
    {
        base.Awake();
        app.model.Data.Currency.OnCoinsSpend += OnCoinsSpend;
        app.model.Data.Currency.OnCoinsAdded += OnCoinsAdded;
        // ScalableObject must be assigned before Awake, as its scale is read here.
        _initialScale = ScalableObject.localScale;
    }

    void OnDestroy()
    {
        app.model.Data.Currency.OnCoinsAdded -= OnCoinsAdded;
        app.model.Data.Currency.OnCoinsSpend -= OnCoinsSpend;
    }

    void OnCoinsAdded(int count)
    {
        if (!AutoUpdate)
            return;

        UpdateCoins(AnimatedAutoUpdate);
    }

    void OnCoinsSpend(int count)
    {
        if (!AutoUpdate)
            return;

        UpdateCoins(AnimatedAutoUpdate);
    }

    public void UpdateCoins(bool withAnimation = false)
    {
        SetCoinsCount(app.model.Data.Currency.GetCoins(), withAnimation);
    }

    public void CoinsPopup(int count)
    {
        CoinsText.Popup(count);
    }

    public void SetCoinsCount(int count, bool animated)
    {
        // Setting the same count again does nothing, so repeated events do not restart the text
        // animation.
        if (_coins == count)
            return;

        _coins = count;
        if (animated)
        {
            CoinsText.SetWithAnimation(count);
        }
        else
        {
            CoinsText.SetWithoutAnimation(count);
        }
    }

    public void AddCoinsCount(int count, bool animated = true)
    {
        // Example: showing 50 and adding 10 sets 60, animated by default.
        SetCoinsCount(this._coins + count, animated);
    }

    public void PickUpCoinsAnimation(Transform coinTransform, int pickedUpCount, Vector3 objectPosition, System.Action callback = null)
    {
        // The end point is IncomePosition passed through ToWorldPoint with the UI camera, the main
        // camera and DistanceFromCamera. The count is added only once the coin arrives.
        AnimateMovement(pickedUpCount, coinTransform, objectPosition, IncomePosition.transform.position.ToWorldPoint(app.view.Panels.UICamera, Camera.main, DistanceFromCamera), () =>
        {
            AddCoinsCount(pickedUpCount, true);
            AnimateScale(ScalableObject, callback);
        });
    }

    void AnimateScale(RectTransform rectTransform, System.Action callback = null)
    {
        // The blink splits BlinkTime evenly, half going up to BlinkScale and half coming back.
        // Both halves ignore timescale, as the flight does, so a paused game does not hold them.
        rectTransform.DOScale(Vector3.one * BlinkScale, BlinkTime / 2).SetEase(Ease.InCubic).SetUpdate(true).OnComplete(() =>
        {
            rectTransform.DOScale(_initialScale, BlinkTime / 2).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(() =>
            {
                if (callback != null)
                    callback();
            });
        });
    }

    public void ScaleIn()
    {
        ScalableObject.DOScale(Vector3.one * BlinkScale, BlinkTime).SetEase(Ease.InCubic).SetUpdate(true);
    }

    public void ScaleOut()
    {
        ScalableObject.DOScale(_initialScale, BlinkTime).SetEase(Ease.OutCubic).SetUpdate(true);
    }

    public void AnimateMovement(int pickedUpCount, Transform coinTransform, Vector3 startPosition, Vector3 endPosition, System.Action callback)
    {
        app.controller.Sounds.PlaySoundAndForget("Game", "GA-CoinsFly");
        isAnimationPlaying = true;
        // The coin is parented to the main camera and its local position is tweened, so the flight
        // stays fixed relative to the view even if the camera moves.
        coinTransform.SetParent(Camera.main.transform);
        Vector3 localEnd = Camera.main.transform.InverseTransformPoint(endPosition);
        coinTransform.GetComponentInChildren<VisCircle.PowerUpAnimation>().rotationSpeedsInDegreePerSecond.y = 800f;

        GameObject bonusWidget = null;
        // X and Y use separate curves, so the path bends. All three axes share MoveDuration, so
        // the completion handler is attached to the X tween alone.
        var tween = coinTransform.DOLocalMoveX(localEnd.x, MoveDuration).SetEase(RandomEases[0]).SetUpdate(true);
        coinTransform.DOLocalMoveY(localEnd.y, MoveDuration).SetEase(RandomEases[1]).SetUpdate(true);
        coinTransform.DOLocalMoveZ(localEnd.z, MoveDuration).SetUpdate(true);
        tween.OnComplete(() =>
        {
            // Objects that implement IDestroyable tear themselves down; anything else is destroyed
            // outright.
            IDestroyable destroyable = coinTransform.gameObject.GetInterface<IDestroyable>();
            if (destroyable != null)
            {
                destroyable.DoDestroy();
            }
            else
            {
                Destroy(coinTransform.gameObject);
            }
            if (bonusWidget != null)
            {
                GameObject.Destroy(bonusWidget);
            }
            // The flag is cleared before the callback runs, so the callback sees the animation as
            // finished. The callback is invoked without a null check, so it must be supplied.
            isAnimationPlaying = false;
            callback.Invoke();
        });

        tween.OnUpdate(()=>{
            var worldPosition = coinTransform.position;
            Vector3 screenPosition = worldPosition.ToCanvasPoint(Camera.main, app.view.Panels.CanvasRect);
        });
    }

    public void Show()
    {
        cachedWidget.ShowWidget();
    }

    public void Hide()
    {
        cachedWidget.HideWidget();
    }

    private UIWidget cachedWidget
    {
        get
        {
            if (this._cachedWidget == null)
            {
                this._cachedWidget = base.gameObject.AddMissingComponent<UIWidget>();
            }
            return this._cachedWidget;
        }
    }

    public void IncreaseAccumulate(float showTime, int count, float duration, System.Action callback)
    {
        ScaleIn();
        CoinsText.FadeTime = showTime;

        // The target, current count plus count, is fixed when the tween starts. Each step sets the
        // int property, so the text passes through the values in between; for example, 100 plus 20
        // over 1 s climbs to 120. The callback is invoked directly and must not be null.
        DOTween.To(() => CoinsAnimatedSet, t => CoinsAnimatedSet = t, CoinsAnimatedSet + count, duration).SetUpdate(true).OnComplete(() =>
        {
            ScaleOut();
            callback();
        });
    }
}
