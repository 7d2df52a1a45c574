/*
 * Displays the red, blue and green crystal counts in three popup widgets and pulses each count's
 * root transform when it changes. A count can be set directly, added as a popup delta, or counted
 * up gradually. It can also be delivered by flying a crystal object from the world to its counter
 * and adding on arrival. With AutoUpdate on, the widgets follow the currency model's spend and add
 * events. Every tween uses SetUpdate(true), so the animations run independently of Time.timeScale.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System;
using thelab.mvc;

public class UIMenuCrystalsIndicator : View<App>
{
    [Header("Crystals Count Labels")]
    public UICurrencyPopUpWidget RedCrystalsCount;

    public UICurrencyPopUpWidget BlueCrystalsCount;

    public UICurrencyPopUpWidget GreenCrystalsCount;

    public bool AutoUpdate;

    [Header("Movable animations")]
    public float MoveDuration;
    public List<AnimationCurve> RandomEases;

    [Header("Scalable transforms")]
    public RectTransform RedCrystallsRoot;
    public RectTransform BlueCrystallsRoot;
    public RectTransform GreenCrystallsRoot;
    
    [Header("Animation parameters")]
    public float BlinkTime;
    public float BlinkScale;

    [Header("Bonus Widget")]
    public GameObject BonusWidget;

    public Vector2 BonusWidgetOffset;

    public float DistanceFromCamera = 90;
    
    /// <summary>
    /// Set while a crystal is flying toward a counter and cleared just before that flight's
    /// callback runs.
    /// </summary>
    public bool isAnimationPlaying { get; private set; }

    public override void Awake()
    {
        base.Awake();

        // AutoUpdate is read only here, so changing it after Awake neither adds nor removes the
        // subscriptions.
        if (AutoUpdate)
        {
            app.model.Data.Currency.OnCrystalsSpend += OnCrystalsUpdated;
        }
        if (AutoUpdate)
        {
            app.model.Data.Currency.OnCrystalsAdded += OnCrystalsUpdated;
        }
    }

    void OnDestroy()
    {
        // Removes unconditionally; removing a handler that was never added is a no-op for C#
        // events, so this also holds when AutoUpdate was off.
        app.model.Data.Currency.OnCrystalsSpend -= OnCrystalsUpdated;
        app.model.Data.Currency.OnCrystalsAdded -= OnCrystalsUpdated;
    }

    private void OnCrystalsUpdated(CrystalTypes type, int count)
    {
        // The event's count is ignored: the total is read back from the currency model, so the
        // widget shows the balance rather than the change.
        SetCrystalCount(type, app.model.Data.Currency.GetCristals(type));
    }

    public void UpdateAllCrystalls()
    {
        SetCrystalCount(CrystalTypes.Blue, app.model.Data.Currency.GetCristals(CrystalTypes.Blue));
        SetCrystalCount(CrystalTypes.Red, app.model.Data.Currency.GetCristals(CrystalTypes.Red));
        SetCrystalCount(CrystalTypes.Green, app.model.Data.Currency.GetCristals(CrystalTypes.Green));
    }

    public void UpdateAllCrystalsWithoutAnimation()
    {
        BlueCrystalsCount.SetWithoutAnimation(app.model.Data.Currency.GetCristals(CrystalTypes.Blue));
        RedCrystalsCount.SetWithoutAnimation(app.model.Data.Currency.GetCristals(CrystalTypes.Red));
        GreenCrystalsCount.SetWithoutAnimation(app.model.Data.Currency.GetCristals(CrystalTypes.Green));
    }
    
    public void SetCrystalWithoutAnimation(CrystalTypes type, int count)
    {
        switch (type)
        {
            case CrystalTypes.Blue:
                BlueCrystalsCount.SetWithoutAnimation(count);
                break;
            case CrystalTypes.Green:
                GreenCrystalsCount.SetWithoutAnimation(count);
                break;
            case CrystalTypes.Red:
                RedCrystalsCount.SetWithoutAnimation(count);
                break;
        }
    }

    public void SetCrystalCount(CrystalTypes type, int count, Action callback = null)
    {
        switch (type)
        {
            case CrystalTypes.Blue:
                // An unchanged count returns before the callback is wired up, so callers waiting
                // on it get no call; the same holds for a type outside the three cases.
                if (BlueCrystalsCount.CurrentValue == count)
                {
                    return;
                }

                BlueCrystalsCount.SetWithAnimation(count);
                AnimateBlink(BlueCrystallsRoot, callback);
                break;
            case CrystalTypes.Red:
                if (RedCrystalsCount.CurrentValue == count)
                {
                    return;
                }

                RedCrystalsCount.SetWithAnimation(count);
                AnimateBlink(RedCrystallsRoot, callback);
                break;
            case CrystalTypes.Green:
                if (GreenCrystalsCount.CurrentValue == count)
                {
                    return;
                }

                GreenCrystalsCount.SetWithAnimation(count);
                AnimateBlink(GreenCrystallsRoot, callback);
                break;
        }
    }

    public void AddCrystals(CrystalTypes type, int count, Action callback = null)
    {
        // Zero adds nothing and, like an unchanged count in SetCrystalCount, never invokes the
        // callback.
        if (count == 0)
        {
            return;
        }

        switch (type)
        {
            case CrystalTypes.Blue:
                // Popup is passed the added amount, while SetCrystalCount passes totals to
                // SetWithAnimation.
                BlueCrystalsCount.Popup(count);
                AnimateBlink(BlueCrystallsRoot, callback);
                break;
            case CrystalTypes.Red:
                RedCrystalsCount.Popup(count);
                AnimateBlink(RedCrystallsRoot, callback);
                break;
            case CrystalTypes.Green:
                GreenCrystalsCount.Popup(count);
                AnimateBlink(GreenCrystallsRoot, callback);
                break;
        }
    }

    public void SetCrystalCountAnimated(TreasureItemView crystal, int pickedUpCount, Vector3 objectPosition, Action callback = null)
    {
        // A type outside the three cases leaves the counter position at zero before conversion.
        Vector3 crystalPosition = Vector3.zero;

        switch (crystal.Type)
        {
            case CrystalTypes.Blue:
                crystalPosition = BlueCrystallsRoot.position;
                break;
            case CrystalTypes.Green:
                crystalPosition = GreenCrystallsRoot.position;
                break;
            case CrystalTypes.Red:
                crystalPosition = RedCrystallsRoot.position;
                break;
        }

        // The counter's position is converted to a world point with the UI and main cameras at
        // DistanceFromCamera. On arrival, pickedUpCount is added with a popup and pulse before the
        // caller's callback runs.
        AnimateMovement(pickedUpCount
            , crystal.transform
            , objectPosition
            , crystalPosition.ToWorldPoint(app.view.Panels.UICamera, Camera.main, DistanceFromCamera)
            , () => 
                {
                    AddCrystals(crystal.Type, pickedUpCount, callback);
                }
        );
    }

    /// <summary>
    /// Returns what the widget currently displays, not the model balance, and 0 for any other type.
    /// </summary>
    public int GetCrystalsCount(CrystalTypes type)
    {
        switch (type)
        {
            case CrystalTypes.Blue:
                return BlueCrystalsCount.CurrentValue;
            case CrystalTypes.Red:
                return RedCrystalsCount.CurrentValue;
            case CrystalTypes.Green:
                return GreenCrystalsCount.CurrentValue;
        }

        return 0;
    }

    private void AnimateBlink(RectTransform rectTransform, Action callback = null)
    {
        // BlinkTime covers the whole pulse, half growing and half shrinking: with BlinkTime 0.4
        // and BlinkScale 1.3, the root reaches 1.3x after 0.2 s and is back to 1x at 0.4 s, when
        // the callback runs.
        rectTransform.DOScale(Vector3.one * BlinkScale, BlinkTime / 2)
                     .SetEase(Ease.InCubic)
                     .SetUpdate(true).OnComplete(() =>
                      {
                          rectTransform.DOScale(Vector3.one, BlinkTime / 2).SetEase(Ease.OutCubic).SetUpdate(true)
                                       .OnComplete(() =>
                                        {
                                            if (callback != null)
                                                callback();
                                        });
                      });
    }

    private void AnimateNumber(int oldNumber, int newNumber)
    {
    }

    private void AnimateMovement(int pickedUpCount,
                                 Transform  crystalTransform,
                                 Vector3 startPosition,
                                 Vector3 endPosition,
                                 Action callback)
    {
        app.controller.Sounds.PlaySoundAndForget("Game", "GA-CrystalFly");
        isAnimationPlaying = true;
        // Parenting to the main camera makes the crystal follow camera motion, and the end point
        // is converted into camera-local space to match the local-move tweens below.
        crystalTransform.SetParent(Camera.main.transform);
        
        Vector3 targetPoint = Camera.main.transform.InverseTransformPoint(endPosition);

        // The crystal needs a PowerUpAnimation in its children; its Y spin is raised to 400
        // degrees per second for the flight.
        crystalTransform.GetComponentInChildren<VisCircle.PowerUpAnimation>().rotationSpeedsInDegreePerSecond.y = 400;

        GameObject bonusWidget = null;

        // X and Y use the first two curves of RandomEases, so the list needs at least two entries;
        // different curves per axis bend the path, while Z moves with the default ease.
        var tween = crystalTransform.DOLocalMoveX(targetPoint.x, MoveDuration).SetEase(RandomEases[0]).SetUpdate(true);
        crystalTransform.DOLocalMoveY(targetPoint.y, MoveDuration).SetEase(RandomEases[1]).SetUpdate(true);
        crystalTransform.DOLocalMoveZ(targetPoint.z, MoveDuration).SetUpdate(true);
        // Only the X tween carries the completion handler; all three share MoveDuration, so they
        // finish together.
        tween.OnComplete(() =>
        {
            IDestroyable destroyable = crystalTransform.gameObject.GetInterface<IDestroyable>();

            if (destroyable != null)
            {
                destroyable.DoDestroy();
            }
            else
            {
                Destroy(crystalTransform.gameObject);
            }

            if (bonusWidget != null)
            {
                Destroy(bonusWidget);
            }

            isAnimationPlaying = false;
            callback();
        });
        tween.OnUpdate(() =>
        {
            Vector3 worldPoint = crystalTransform.position;
            Vector3 screenPoint =worldPoint.ToCanvasPoint(Camera.main, app.view.Panels.CanvasRect);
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

    /// <summary>
    /// Show and Hide go through a UIWidget on this object, added on first use if missing.
    /// </summary>
    private UIWidget _cachedWidget;
    private UIWidget cachedWidget
    {
        get
        {
            if (_cachedWidget == null)
            {
                _cachedWidget = gameObject.AddMissingComponent<UIWidget>();
            }

            return _cachedWidget;
        }
    }

    /// <summary>
    /// Counts a widget up by count over duration while its root is held enlarged. DOTween.To tweens
    /// an int from the displayed value, and each new value passes through SetCrystalCount, which
    /// skips repeats and otherwise animates and pulses. For example, from 10 with count 5 and
    /// duration 1, the setter sees 11 through 15 across about one second. On completion the root
    /// shrinks back and the callback, which must not be null, runs.
    /// </summary>
    public void IncreaseAccumulate(CrystalTypes type, float showTime, int count, float duration, Action callback)
    {
        ScaleIn(type);
        // WidgetByType returns null for a type outside the three, so the type must be one of them.
        WidgetByType(type).FadeTime = showTime;
        DOTween.To(() => GetCrystalsCount(type), t => SetCrystalCount(type, t), GetCrystalsCount(type) + count, duration)
                                      .SetUpdate(true)
               .OnComplete(() =>
               {
                   ScaleOut(type);
                   callback();
               });
    }

    /// <summary>
    /// Unlike AnimateBlink, the whole BlinkTime is spent growing, and the root stays enlarged until
    /// ScaleOut shrinks it over another BlinkTime.
    /// </summary>
    public void ScaleIn(CrystalTypes type)
    {
        switch (type)
        {
            case CrystalTypes.Blue:
                BlueCrystallsRoot.DOScale(Vector3.one * BlinkScale, BlinkTime).SetEase(Ease.Linear).SetUpdate(true);
                break;
            case CrystalTypes.Red:
                RedCrystallsRoot.DOScale(Vector3.one * BlinkScale, BlinkTime).SetEase(Ease.Linear).SetUpdate(true);
                break;
            case CrystalTypes.Green:
                GreenCrystallsRoot.DOScale(Vector3.one * BlinkScale, BlinkTime).SetEase(Ease.Linear).SetUpdate(true);
                break;
        }
    }

    public void ScaleOut(CrystalTypes type)
    {
        switch (type)
        {
            case CrystalTypes.Blue:
                BlueCrystallsRoot.DOScale(Vector3.one, BlinkTime).SetEase(Ease.Linear).SetUpdate(true);
                break;
            case CrystalTypes.Red:
                RedCrystallsRoot.DOScale(Vector3.one, BlinkTime).SetEase(Ease.Linear).SetUpdate(true);
                break;
            case CrystalTypes.Green:
                GreenCrystallsRoot.DOScale(Vector3.one, BlinkTime).SetEase(Ease.Linear).SetUpdate(true);
                break;
        }
    }

    UICurrencyPopUpWidget WidgetByType(CrystalTypes type)
    {
        switch(type)
        {
            case CrystalTypes.Blue:
                return BlueCrystalsCount;

            case CrystalTypes.Red:
                return RedCrystalsCount;
            case CrystalTypes.Green:
                return GreenCrystalsCount;
        }
        return null;
    }
}
