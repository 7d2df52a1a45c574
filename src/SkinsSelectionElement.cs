/*
 * Shows one skin of the selected dragon as a grid cell: Initialize spawns a dragon view wearing
 * the skin and sets its price, and UpdateElementView shows or hides the select button and lock
 * sprite and sets the idle flag, based on whether the skin is bought and whether it is the one
 * worn. Apply and Buy pass the selected dragon's identifier and this skin's identifier to the
 * dragon data controller. UnlockWithEffects plays the unlock effect and sets IsActionsLocked until
 * a delayed callback restores the view; the panel reads that flag to block navigation in the
 * meantime.
 */
using System;
using System.Collections;
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using UnityEngine;
using ObreMex.SuperInvoke;

  public class SkinsSelectionElement : AbstractGridElement<SkinSelectionViewModel>
  {
    /// <summary>
    /// Pairs a dragon type with the anchor under which that dragon's view is spawned; GetPosition
    /// looks entries up by type.
    /// </summary>
    [Serializable]
    public struct ViewPositionFromDragon
    {
      public DragonType Type;
      public Transform ViewPosition;
    }
    
    public UIElement ButtonsWidget;
    public GameObject BuyWidget;
    public UIButton SelectButton;
    public UIPriceWidget PriceWidget;
    public Dissolve LockSprite;
    [SerializeField] private ViewPositionFromDragon[] _viewPositions;

    public ParticleSystem UnlockEffect;

    [Header("PreEffectTimes")] 
    public float PreDissolveTime;
    [Range(0f, 1f)]
    public float EffectDelayPercent;

    private DragonView dragonView;

    public DragonView GetDragonView
    {
      get { return dragonView; }
    }

    public bool IsActionsLocked { get; private set; }

    public override void Initialize(SkinSelectionViewModel data)
    {
      var dragonRes = app.model.Game.Dragons.SelectedDragon.Resource;
      var prefab = app.view.Game.Dragons.GetDragonUIView(dragonRes);
      // The view is parented to the anchor for the selected dragon's type, then its local
      // transform is reset so it sits exactly on that anchor.
      dragonView = Instantiate(prefab, GetPosition(dragonRes.GetDragonType())).GetComponent<DragonView>();
      dragonView.transform.localPosition = Vector3.zero;
      dragonView.transform.localRotation = Quaternion.identity;
      dragonView.transform.localScale = Vector3.one;
      dragonView.SetSkin(data.Resource);
      // Price comes from configuration by dragon type and skin number, not by skin identifier.
      var price = app.model.Data.Configuration.Dragons.GetSkinCost(app.model.Game.Dragons.SelectedDragon.Resource.GetDragonType(), data.Resource.GetNumber());
      PriceWidget.Initialize(price);
    }

    public override void UpdateElementView()
    {
      BuyWidget.SetActive(false);
      // The select button appears only for a bought skin that is not already worn; the lock sprite
      // marks unbought skins.
      SelectButton.gameObject.SetActive(!isCurrent && isBought);
      LockSprite.gameObject.SetActive(!isBought);
      GetDragonView.IsStaying = !isCurrent;
    }

    private Transform GetPosition(DragonType type)
    {
      // With no matching entry, FirstOrDefault returns a default struct whose ViewPosition is
      // null.
      return _viewPositions.FirstOrDefault(p => p.Type == type).ViewPosition;
    }

    public void HideButtons()
    {
      ButtonsWidget.Hide(false);
    }

    public void ShowButtons()
    {
      ButtonsWidget.Show(false);
    }

    public void Apply()
    {
      // Selection runs once the select button's click animation duration has elapsed.
      SuperInvoke.Run(() =>
      {
        app.controller.Data.Dragons.SelectSkin(app.model.Game.Dragons.SelectedDragon.Resource.GetIdentifier(), GetData().Resource.GetIdentifier());
      }, SelectButton.GetOnClickAnimationsDuration);
    }

    public void Buy()
    {
      app.controller.Data.Dragons.BuySkin(app.model.Game.Dragons.SelectedDragon.Resource.GetIdentifier(), GetData().Resource.GetIdentifier());
      // The currency display is refreshed after the purchase.
      app.view.Panels.InitializeCurrencyWithDragon();
    }

    public bool isBought
    {
      get { return app.model.Data.Dragons.IsSkinBought(app.model.Game.Dragons.SelectedDragon.Resource.GetIdentifier(), GetData().Resource.GetIdentifier()); }
    }

    public bool isCurrent
    {
      // Compares resource references, whereas isBought and the controller calls work with
      // identifiers.
      get { return app.model.Game.Dragons.SelectedDragon.SkinResource == GetData().Resource; }
    }

    public void UnlockWithEffects()
    {
      HideButtons();
      UnlockEffect.gameObject.SetActive(true);
      LockSprite.TriggerDissolve();
      app.controller.Sounds.PlaySoundAndForget("UI", "UI-EffectLock");
      IsActionsLocked = true;
      // The lock is released after a fraction of the effect's duration: with a 2 s effect and
      // EffectDelayPercent 0.5, the view is restored after 1 s.
      SuperInvoke.Run(() =>
      {
        UnlockEffect.gameObject.SetActive(false);
        UpdateElementView();
        ShowButtons();
        IsActionsLocked = false;
      }, UnlockEffect.duration * EffectDelayPercent);
    }

    private IEnumerator UnlockEffectCour(Action callback)
    {
      yield return new WaitForSeconds(LockSprite.Time - PreDissolveTime);
      callback();
    }
  }
