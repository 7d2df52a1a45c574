/*
 * Panel that lists the selected dragon's skins in a grid and moves through them with next and
 * previous buttons or horizontal swipes. Each move first checks the centred element's
 * IsActionsLocked flag, then switches, then refreshes the grid so CurrentElement follows the
 * switch, and shows the tip only for an unbought skin. Skin selection events from the dragon data
 * model refresh the grid. Subscriptions made in Awake and OnEnable are removed in OnDestroy and
 * OnDisable.
 */
using System.Linq;
using DoozyUI;
using thelab.mvc;
using UnityEngine;
using Lean.Touch;

  public class SkinsSelectionPanel : PanelView
  {
    [SerializeField] private float _hidingElementsTime;

    public SkinsSelectionGrid Grid;
    public UILayoutSwitcher Switcher;
    public float PreEffectTime;
    public UIElement TipText;

    public override void Awake()
    {
      base.Awake();
      app.model.Data.Dragons.OnSkinBought += OnSkinBoughtHandler;
      app.model.Data.Dragons.OnSkinSelected += OnSkinSelectedHandler;
    }

    private void OnSkinSelectedHandler(DragonData dragonData, string skinId)
    {
      // The dragon and skin arguments are ignored; the whole grid refreshes.
      UpdateGrid(dragonData, skinId);
    }

    public override void Initialize()
    {
      var skins = app.model.Game.Dragons.SelectedDragon.Resource.GetSkins();
      // Each skin resource becomes a view model, and the tip starts hidden.
      Grid.Initialize(skins.Select(m => new SkinSelectionViewModel(m)));
      SetTipActive(false);
    }

    private void OnSkinBoughtHandler(DragonData data, string str)
    {
    }

    private void UpdateGrid(DragonData data, string name)
    {
      Grid.UpdateElements();
    }

    private void OnDestroy()
    {
      app.model.Data.Dragons.OnSkinBought -= OnSkinBoughtHandler;
      app.model.Data.Dragons.OnSkinSelected -= OnSkinSelectedHandler;
    }
    
    public void OnBackBtnHandler()
    {
      var dragonsPanel = app.view.Panels.GetPanel<DragonsMenuPanel>();
      dragonsPanel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
      SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);
      // Grid elements are deactivated by a name-based Invoke after _hidingElementsTime seconds,
      // while the panel switch starts at once.
      Invoke("HideElements", _hidingElementsTime);
      app.controller.Panels.MoveOnToPanel(dragonsPanel);
    }

    private void HideElements()
    {
      Grid.GetElements().ToList().ForEach(e => e.gameObject.SetActive(false));
    }

    public void OnNextBtnHandler()
    {
      if (Grid.CurrentElement.IsActionsLocked)
        return;
      Switcher.SwitchNext();
      // The grid must update before the tip check, because CurrentElement is refreshed there.
      Grid.UpdateElements();
      SetTipActive(!IsCurrentSkinUnlocked);
    }

    public void OnPrevBtnHandler()
    {
      if (Grid.CurrentElement.IsActionsLocked)
        return;
      Switcher.SwitchPrevious();
      Grid.UpdateElements();
      SetTipActive(!IsCurrentSkinUnlocked);
    }

    public void OnEnable()
    {
      LeanTouch.OnFingerSwipe += OnFingerSwipeHandler;
    }

    private void OnFingerSwipeHandler(LeanFinger obj)
    {
      // A leftward or zero horizontal swipe goes to the next skin, a rightward one to the
      // previous; as with the buttons, not while the centred skin plays its unlock effect.
      if (Grid.CurrentElement.IsActionsLocked)
        return;
      if (obj.SwipeDelta.x <= 0)
      {
        Switcher.SwitchNext();
        Grid.UpdateElements();
      }
      else
      {
        Switcher.SwitchPrevious();
        Grid.UpdateElements();
      }
      SetTipActive(!IsCurrentSkinUnlocked);
    }

    private bool IsCurrentSkinUnlocked
    {
      // Bought state is read from the centred element and is per selected dragon.
      get { return Grid.CurrentElement.isBought; }
    }

    public void OnDisable()
    {
      LeanTouch.OnFingerSwipe -= OnFingerSwipeHandler;
    }

    private void HideTip()
    {
      // These guards skip the Show or Hide call when the tip is already in the requested state.
      if (!TipText.isVisible)
        return;
      TipText.Hide(false);
    }

    private void ShowTip()
    {
      if (TipText.isVisible)
        return;
      TipText.Show(false);
    }

    private void SetTipActive(bool isActive)
    {
      if (isActive)
        ShowTip();
      else
        HideTip();
    }
  }
