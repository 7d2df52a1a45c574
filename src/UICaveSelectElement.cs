/*
 * One cave element card. Initialize reads the element's unlocked state and prerequisites from the
 * model and sets the lock overlay, price, requirement label, interactive widget, unlock button and
 * description. OnUnlockElement only raises OnElementUnlocked; the widget relays it and the panel
 * decides whether to unlock. UnlockWithEffects hides the buttons, starts the particle effect,
 * dissolve and sound, then after a fraction of the effect's duration restores the buttons, hides
 * the effect and runs the callback.
 */
using System;
using System.Collections;
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using ObreMex.SuperInvoke;
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

public class UICaveSelectElement : View<App>
{
    private CanvasGroup _canvasCached;

    public Dissolve Locker;

    public UIButtonTextureOverrider UnlockButton;

    public ParticleSystem UnlockEffect;

    public UIPriceWidget PriceWidget;

    public RectTransform RequiresWidget;

    public Text RequiresAreaName;

    public Text Description;

    public UIElement ButtonsAndCost;

    public CaveElement ElementCode;

    /// <summary>
    /// A public field rather than an event, so assigning to it replaces every subscriber.
    /// </summary>
    public Action<UICaveSelectElement> OnElementUnlocked = a => { };
    [Header("Interaction")]
    public bool IsInteractable;

    public RectTransform InteractiveWidget;

    [Header("PreEffectTimes")]
    public float PreDissolveTime;
    /// <summary>
    /// The fraction of UnlockEffect.duration to wait before finishing the unlock.
    /// </summary>
    [Range(0, 1)]
    public float EffectDelayPercent;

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

    public void OnUnlockElement()
    {
        OnElementUnlocked.Invoke(this);
    }

    public void Initialize()
    {
        Locker.gameObject.SetActive(!IsUnlocked);
        InitializePriceWidget();

        // The requirement label appears only while the prerequisites are still locked.
        if (!app.model.Data.Cave.RequiredElementsUnlocked(ElementCode))
        {
	        RequiresWidget.gameObject.SetActive(true);
	        RequiresAreaName.text = GetDependencyAreaText;
        }
        else
        {
	        RequiresWidget.gameObject.SetActive(false);
        }
        // Interaction needs both unlocked prerequisites and the IsInteractable flag.
        InteractiveWidget.gameObject.SetActive(app.model.Data.Cave.RequiredElementsUnlocked(ElementCode) && IsInteractable);
        UnlockButton.gameObject.SetActive(!IsUnlocked);
        // A locked card always shows its button, but the button is enabled only once its
        // prerequisites are unlocked.
        UnlockButton.SetEnabled(!IsUnlocked && app.model.Data.Cave.RequiredElementsUnlocked(ElementCode));
        Description.text = GetDescription;
    }

    /// <summary>
    /// Only the first required element is shown. The default value is used when the list is empty.
    /// </summary>
    private CaveElement RequiredElement => app.model.Data.Cave.GetElementDependency(ElementCode).RequiredElements.FirstOrDefault();

    /// <summary>
    /// Produces the localized "requires" term plus the required element's name. The tree uses its
    /// short-name key instead.
    /// </summary>
    private string GetDependencyAreaText => I2.Loc.ScriptLocalization.Get("UI/Terms/Requires").ToUpper() + " " + (RequiredElement != CaveElement.Tree? I2.Loc.ScriptLocalization.Get($"Game/Cave/Elements/{RequiredElement}").ToUpper() : I2.Loc.ScriptLocalization.Get($"Game/Cave/Elements/TreeShort").ToUpper());

    private string GetDescription => I2.Loc.ScriptLocalization.Get($"UI/Cave/Elements/Descriptions/{ElementCode}").ToUpper();

    private void InitializePriceWidget()
    {
	    // Unlocked cards hide the price and skip initializing it.
	    if (IsUnlocked)
	    {
		    PriceWidget.gameObject.SetActive(false);
		    return;
	    }
	    else
	    {
		    PriceWidget.gameObject.SetActive(true);
	    }
	    PriceWidget.Initialize(UnlockCost);
    }

    public bool IsUnlocked => app.model.Data.Cave.IsElementUnlocked(ElementCode);

    public CostParameters UnlockCost => app.model.Data.Configuration.Cave.GetElementCost(ElementCode);

    public void UnlockWithEffects(Action callback)
    {
	    HideButtons();
        UnlockEffect.gameObject.SetActive(true);
        Locker.TriggerDissolve();
        app.controller.Sounds.PlaySoundAndForget("UI", "UI-EffectLock");
        SuperInvoke.Run(
	        () =>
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

    private IEnumerator UnlockEffectCour(Action callback)
    {
        yield return new WaitForSeconds(Locker.Time - PreDissolveTime);
        callback();
    }

    /// <summary>
    /// True from UnlockWithEffects until its delayed finish hides the effect. The widget blocks
    /// scrolling during that time.
    /// </summary>
    public bool IsEffectActive => UnlockEffect.gameObject.activeSelf;
}
