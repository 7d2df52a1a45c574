/*
 * Card for one item category in an object selection widget. Initialize shows the locker, the price
 * and the unlock button while the category is locked, and enables the apply button once it is
 * unlocked. Taps go to the owning UIObjectsWidget after the button's click animation, unless the
 * touch was a swipe, and unlock requests are passed to the same widget. UnlockWithEffects
 * dissolves the locker, plays the particle effect and a sound, and runs a callback after a
 * fraction of the effect's duration.
 */
using System.Linq;
using BeautifulDissolves;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using ObreMex.SuperInvoke;
using Lean.Touch;

[RequireComponent(typeof(CanvasGroup))]
public class UIObjectSelectElement : thelab.mvc.View<App>
{
    private CanvasGroup _canvasCached;

    private UIButton _uiButtonCached;
    private float _minSwipeMagnitude = 0.5f;
    public Dissolve Locker;
    public UIButton UnlockButton;
    public UIObjectsWidget ObjectWidget;
    public Button ApplyButton;
    public ParticleSystem UnlockEffect;
    public UIPriceWidget PriceWidget;
    public UIElement ButtonsAndCost;
    [Header("PreEffectTimes")] public float PreDissolveTime;
    /// <summary>
    /// Fraction of UnlockEffect.duration to wait before the buttons come back and the unlock
    /// callback runs.
    /// </summary>
    [Range(0, 1)] public float EffectDelayPercent;
    public ItemType ElementCode;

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

    public void OnSelectedElement()
    {
        // A touch whose first finger swiped farther than the widget's MinSwipeMagnitude is
        // ignored, so scrolling the list does not select a card.
        if (LeanTouch.Fingers.Count > 0)
        {
            if (LeanTouch.Fingers.FirstOrDefault().SwipeDelta.magnitude > ObjectWidget.MinSwipeMagnitude)
            {
                return;
            }
        }

        app.controller.Sounds.PlayClickSound();
        // The card handler is delayed by the click animation duration, so the animation plays
        // before the widget reacts.
        SuperInvoke.Run(() => { ObjectWidget.OnCardClickedHandler(app.model.Game.ItemsModelByType(ElementCode)); }, UIButtonCached.GetOnClickAnimationsDuration);
    }

    public void OnUnlockElement()
    {
        ObjectWidget.OnCardUnlockHandler(this);
    }

    public ItemsModel GetModel
    {
        get { return app.model.Game.ItemsModelByType(ElementCode); }
    }

    public void Initialize()
    {
        var lUnlockCost = app.model.Data.Configuration.Objects.GetItemsUnlockCost(ElementCode);
        // The locker, unlock button and price are visible only while the category is locked, and
        // the apply button is enabled only once it is unlocked.
        Locker.gameObject.SetActive(!IsUnlocked);
        InitializePriceWidget();
        UnlockButton.gameObject.SetActive(!IsUnlocked);
        ApplyButton.enabled = IsUnlocked;
    }

    private void InitializePriceWidget()
    {
        if (IsUnlocked)
        {
            PriceWidget.gameObject.SetActive(false);
            return;
        }

        PriceWidget.gameObject.SetActive(true);
        PriceWidget.Initialize(app.model.Data.Configuration.Objects.GetItemsUnlockCost(ElementCode));
    }

    public bool IsUnlocked
    {
        get
        {
            // A category that has no items model counts as locked.
            var lFirstOrDefault = app.model.Game.ItemsModelByType(ElementCode);
            if (lFirstOrDefault != null)
                return lFirstOrDefault.IsUnlocked;

            return false;
        }
    }


    public bool CanvasShowed
    {
        // Visibility depends only on alpha: true sets it to 1, false sets it to 0, and any alpha
        // above 0 reads as shown.
        set { CanvasCached.alpha = value ? 1 : 0; }
        get { return CanvasCached.alpha > 0; }
    }

    #region UnlockEffects

    public void UnlockWithEffects(System.Action callback)
    {
        HideButtons();
        UnlockEffect.gameObject.SetActive(true);

        Locker.TriggerDissolve();
        app.controller.Sounds.PlaySoundAndForget("UI", "UI-EffectLock");

        // Runs after UnlockEffect.duration times EffectDelayPercent; for example, a 2 second
        // effect with 0.5 restores the buttons and calls back after 1 second.
        SuperInvoke.Run(() =>
        {
            ShowButtons();
            UnlockEffect.gameObject.SetActive(false);
            callback();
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

    private System.Collections.IEnumerator UnlockEffectCour(System.Action callback)
    {
        yield return new WaitForSeconds(Locker.Time - PreDissolveTime);
        callback();
        UnlockEffect.gameObject.SetActive(false);
    }

    public bool IsEffectActive
    {
        // Reports whether the particle object is active, which UnlockWithEffects turns on for the
        // length of the unlock sequence.
        get { return UnlockEffect.gameObject.activeSelf; }
    }

    #endregion
}
