/*
 * A UI card for one quest location. Initialize looks up the LocationModel whose Location equals
 * ElementCode, then shows or hides the locker, unlock button, price widget and apply button to
 * match its unlock state. A tap is passed to the owning UILocationsWidget once the button's click
 * animation has finished, unless the finger is swiping. UnlockWithEffects hides the buttons and
 * plays the dissolve and particle effect. After part of the effect's duration it restores the
 * buttons and runs the callback.
 */
using System;
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UILocationSelectElement : View<App>
{
    /// <summary>
    /// These three fields are filled on first access by the properties below, then reused.
    /// </summary>
    private RectTransform _rectCached;
    private CanvasGroup _canvasCached;
    private UIButton _uiButtonCached;

    public Dissolve Locker;
    public UIButton UnlockButton;
    public UnityEngine.UI.Button ApplyButton;

    public ParticleSystem UnlockEffect;
    public UIPriceWidget PriceWidget;
    public UnityEngine.UI.Image PreviewImage;
    public UILocationsWidget LocationsWidget;
    public UIElement ButtonsAndCost;

    [Header("PreEffectTimes")]
    public float PreDissolveTime;
    /// <summary>
    /// Fraction of UnlockEffect.duration to wait before UnlockWithEffects finishes. For example, a
    /// 2 s effect with 0.5 finishes after 1 s.
    /// </summary>
    [Range(0, 1)]
    public float EffectDelayPercent;

    /// <summary>
    /// Key matched against LocationModel.Location when Initialize picks this card's model.
    /// </summary>
    public Locations ElementCode;

    public GameObject LockerPlaceholder;

    /// <summary>
    /// Stays null until Initialize runs, and also when no quest location has a matching Location.
    /// </summary>
    private LocationModel _model;
    public RectTransform RectCached
    {
        get
        {
            if (_rectCached == null)
            {
                _rectCached = GetComponent<RectTransform>();
            }
            return _rectCached;
        }
    }

    public CanvasGroup CanvasCached
    {
        get
        {
            if (_canvasCached == null)
            {
                _canvasCached = GetComponent<CanvasGroup>();
            }
            return _canvasCached;
        }
    }


    public UIButton UIButtonCached
    {
        get
        {
            if (_uiButtonCached == null)
            {
                _uiButtonCached = GetComponent<UIButton>();
            }
            return _uiButtonCached;
        }
    }

    /// <summary>
    /// Reads _model directly, so Initialize must already have found a model.
    /// </summary>
    public string GetLocationName
    {
        get
        {
            return _model.DisplayedName;
        }
    }

    public LocationModel GetModel
    {
        get
        {
            return _model;
        }
    }

    /// <summary>
    /// A touch whose first finger has moved further than MinSwipeMagnitude is a swipe between
    /// cards, so it is not treated as a selection.
    /// </summary>
    public void OnSelectedElement()
    {
        if(LeanTouch.Fingers.Count > 0)
        {
            if(LeanTouch.Fingers.FirstOrDefault().SwipeDelta.magnitude > LocationsWidget.MinSwipeMagnitude)
            {
                return;
            }
        }
        app.controller.Sounds.PlayClickSound();
        // Delaying by the click animation length lets the button animation play out before the
        // widget handles the selection.
        ObreMex.SuperInvoke.SuperInvoke.Run(() => LocationsWidget.Level_OnLevelSelected(_model), UIButtonCached.GetOnClickAnimationsDuration);
    }

    public void OnUnlockElement()
    {
        LocationsWidget.Level_OnLevelUnlocked(this);
    }

    /// <summary>
    /// Must run before the unlock-state members are used; every member below reads _model.
    /// </summary>
    public void Initialize()
    {
        _model = app.model.Game.Scene.GetLocations(GameModeModel.Code.Quest).FirstOrDefault(l => l.Location == ElementCode);

        // The placeholder and unlock button are shown only while the location is locked.
        LockerPlaceholder.gameObject.SetActive(!IsUnlocked);
        UnlockButton.gameObject.SetActive(!IsUnlocked);
        InitializePriceWidget();
        ApplyButton.enabled = IsUnlocked;
    }


    private void InitializePriceWidget()
    {
        // Without a model there is no price to show.
        if (IsUnlocked || _model == null)
        {
            // A null model or an unlocked location both hide the price.
            PriceWidget.gameObject.SetActive(false);
        }
        else
        {
            PriceWidget.gameObject.SetActive(true);
            PriceWidget.Initialize(_model.UnlockCost);
        }
    }

    /// <summary>
    /// A missing model counts as locked.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            if (_model != null)
            {
                return _model.IsUnlocked;
            }
            return false;
        }
    }

    /// <summary>
    /// Any alpha above zero counts as shown; setting writes exactly 1 or 0.
    /// </summary>
    public bool CanvasShowed
    {
        get
        {
            return CanvasCached.alpha > 0;
        }
        set
        {
            CanvasCached.alpha = value ? 1 : 0;
        }
    }


    /// <summary>
    /// Swaps the static placeholder for the Locker object so that its dissolve can play in the same
    /// spot.
    /// </summary>
    private void StartDissolve()
    {
        LockerPlaceholder.gameObject.SetActive(false);
        Locker.gameObject.SetActive(true);
        Locker.TriggerDissolve();
        app.controller.Sounds.PlaySoundAndForget("UI" , "UI-EffectLock");
    }

    /// <summary>
    /// The callback runs inside the delayed action, so IsEffectActive stays true until then. The
    /// widget relies on this to block scrolling.
    /// </summary>
    public void UnlockWithEffects(Action callback)
    {
        HideButtons();
        UnlockEffect.gameObject.SetActive(true);

        StartDissolve();
        ObreMex.SuperInvoke.SuperInvoke.Run(() =>
        {
            ShowButtons();
            UnlockEffect.gameObject.SetActive(false);
            callback.Invoke();
        }, UnlockEffect.duration * EffectDelayPercent);
    }

    public void HideButtons()
    {
        ButtonsAndCost.Hide(false);
    }

    public void ShowButtons()
    {
        ButtonsAndCost.Show(false);
    }

    /// <summary>
    /// True while UnlockEffect's object is active, that is, from the start of UnlockWithEffects
    /// until its delayed step.
    /// </summary>
    public bool IsEffectActive
    {
        get
        {
            return UnlockEffect.gameObject.activeSelf;
        }
    }
}
