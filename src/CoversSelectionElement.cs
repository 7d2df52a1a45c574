/*
 * Grid cell for a single cover. Initialize creates an idle particle effect and a hidden explosion
 * effect under EffectPlace, puts both on the UI sorting layer, and fills the price from
 * configuration. UpdateElementView derives the buy widget, select button and lock sprite from
 * whether the cover is bought and whether it is current. Buy and Apply forward to the covers
 * controller unless IsActionsLocked is set. OnDissolveStartCallback sets that lock and hides the
 * buttons, and the coroutine started by StartDissolve clears it after the explosion duration.
 * ActivateVisualEffects swaps the idle effect for the explosion and restores both on timers
 * derived from _expDuration.
 */
using System.Collections;
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using ObreMex.SuperInvoke;
using UnityEngine;
using thelab.mvc;

public class CoversSelectionElement : AbstractGridElement<CoverScelectionViewModel>
    {
        public UIElement ButtonsWidget;

        public GameObject BuyWidget;

        public UIButton SelectButton;

        public UIPriceWidget PriceWidget;

        public Dissolve LockSprite;

        public Transform EffectPlace;
        private GameObject _expParticleObject;
        private GameObject _mainParticle;
        private float _expDuration;

        public override void Initialize(CoverScelectionViewModel data)
        {
	        var mainEffect = Instantiate<GameObject>(data.Resource.EffectPrefab);
	        var explosionEffect = Instantiate<GameObject>(data.Resource.ExplosionEffectPrefab);

	        // The cast assumes the effect's renderer is a ParticleSystemRenderer. Sorting order -1
	        // draws it behind other UI on the same layer.
	        var part = (ParticleSystemRenderer)mainEffect.GetComponent<Renderer>();
	        part.sortingLayerName = "UI";
	        part.sortingOrder = -1;
	        // The explosion prefab can hold several particle renderers, so each child is moved to
	        // the UI layer.
	        SetAllChildsLayers(explosionEffect);

	        mainEffect.transform.SetParent(EffectPlace);
	        mainEffect.transform.localPosition = Vector3.zero;
	        mainEffect.transform.localScale = Vector3.one * 0.3f;
	        mainEffect.layer = LayerMask.NameToLayer("UI");
	        explosionEffect.transform.SetParent(EffectPlace);
	        explosionEffect.transform.localPosition = Vector3.zero;
	        explosionEffect.layer = LayerMask.NameToLayer("UI");

	        // The scaler's 0.3 multiplier matches the 0.3 local scale set above, so the idle
	        // effect keeps that relative size against this element's transform.
	        var particleScaler = mainEffect.AddMissingComponent<UIParticlesParentScaler>();
	        particleScaler.Parent = transform;
	        particleScaler.Multiplier = 0.3f;
	        var durationScaler = explosionEffect.GetComponent<ParticlesLocalScaler>();
	        durationScaler.SetLocalScale(durationScaler.UIScale);
	        // This single duration drives both the dissolve wait and the explosion timers below.
	        _expDuration = durationScaler.Duration;

	        // The explosion stays inactive until ActivateVisualEffects turns it on.
	        explosionEffect.gameObject.SetActive(false);

	        _expParticleObject = explosionEffect;
	        _mainParticle = mainEffect;

            // Price comes from the Shells cost table, indexed by the resource's number rather than
            // its identifier.
            ObjectCost cost = app.model.Data.Configuration.NewConfig.Objects.Shells.GetCostByNumber(GetData().Resource.GetNumber());
            PriceWidget.Initialize(cost.ToCostParameters);
        }

        public bool IsSelected { get; set; }

        private void SetAllChildsLayers(GameObject obj)
        {
	        foreach (var effect in obj.GetComponentsInChildren<ParticleSystemRenderer>())
	        {
		        effect.sortingLayerName = "UI";
		        effect.sortingOrder = -1;
		        effect.gameObject.layer = LayerMask.NameToLayer("UI");
	        }
        }

        private float MaxExpDuration(GameObject parent)
        {
	        return parent.GetComponentsInChildren<ParticleSystem>().Max(p => p.startDelay + p.duration);
        }

        public override void UpdateElementView()
        {
            // Not bought shows the buy widget and the lock. Bought but not current shows the
            // select button. Current shows neither.
            BuyWidget.SetActive(!isBought);
            SelectButton.gameObject.SetActive(!isCurrent && isBought);
            LockSprite.gameObject.SetActive(!isBought);
        }

        public void HideButtons()
        {
	        ButtonsWidget.Hide(ignoreJustInit: false);
        }

        public bool IsActionsLocked { get; private set; }

        public void OnDissolveStartCallback()
        {
	        // Buy, Apply and the panel's button navigation all check this flag.
	        IsActionsLocked = true;
	        HideButtons();
        }

        public void StartDissolve()
        {
	        LockSprite.TriggerDissolve();
            app.controller.Sounds.PlaySoundAndForget("UI", "UI-EffectLock");
            StartCoroutine(OnDissolveCallback());
        }

        public IEnumerator OnDissolveCallback()
        {
	        // Realtime wait, so the unlock still finishes when Time.timeScale is zero.
	        yield return new WaitForSecondsRealtime(_expDuration);
	        UpdateElementView();
	        IsActionsLocked = false;
	        // Buttons return only if the grid still has this element selected.
	        if (IsSelected)
	        {
		        ShowButtons();
	        }
        }

        public void ShowButtons()
        {
	        ButtonsWidget.Show(ignoreJustInit: false);
        }

        public void Apply()
        {
	        if (IsActionsLocked)
	        {
		        return;
	        }
	        // The selection is delayed by the button's click animation duration so the animation
	        // can finish first.
	        SuperInvoke.Run(() => app.controller.Game.Covers.SelectCover(GetData().Resource.GetIdentifier()), SelectButton.GetOnClickAnimationsDuration);
        }

        public void Buy()
        {
	        if (IsActionsLocked)
	        {
		        return;
	        }
	        app.controller.Game.Covers.BuyCover(GetData().Resource.GetIdentifier());
	        app.view.Panels.InitializeCurrencyWithDragon();
        }

        public bool isBought => app.model.Data.Covers.IsBought(GetData().Resource.GetIdentifier());
        /// <summary>
        /// Compares identifiers with the model's current cover.
        /// </summary>
        public bool isCurrent => app.model.Game.Covers.CurrentCover.Resource.GetIdentifier() == GetData().Resource.GetIdentifier();

        public void ActivateVisualEffects(System.Action callback, float preeffectTime)
        {
	        // The idle particle is hidden while the explosion plays and restored by
	        // ActivateShellCour.
	        _mainParticle.gameObject.SetActive(false);
	        _expParticleObject.gameObject.SetActive(true);
	        StartCoroutine(UnlockEffectCour(callback));
	        StartCoroutine(ActivateShellCour(preeffectTime));
        }

        private IEnumerator ActivateShellCour(float preeffectTime)
        {
	        // Uses scaled time, unlike UnlockEffectCour. The idle effect returns preeffectTime
	        // seconds before the explosion ends: with _expDuration 2 and preeffectTime 0.5 it
	        // reappears after 1.5 s.
	        yield return new WaitForSeconds(_expDuration - preeffectTime);
	        // Advancing the system by one second makes it appear already running when it is shown.
	        _mainParticle.GetComponent<ParticleSystem>().Simulate(1);
	        _mainParticle.gameObject.SetActive(true);
        }

        private IEnumerator UnlockEffectCour(System.Action callback)
        {
	        // Once the explosion has run its length, the view and buttons are refreshed, the
	        // explosion is hidden, and then the caller's callback runs.
	        yield return new WaitForSecondsRealtime(_expDuration);
	        UpdateElementView();
	        ShowButtons();
	        _expParticleObject.gameObject.SetActive(false);
	        callback();
        }
    }
