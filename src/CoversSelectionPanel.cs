/*
 * Screen for browsing, buying and selecting covers. Initialize builds the grid from all cover
 * resources. Model events are subscribed in Awake and removed in OnDestroy: a purchase starts the
 * dissolve on the grid's current element, and a selection refreshes the grid and plays that
 * element's effects. Navigation comes from buttons, which are ignored while the current element is
 * locked, or from swipes. Going back starts the panel transition immediately and deactivates grid
 * elements after _hidingElementsTime.
 */
using System.Linq;
using UnityEngine;
using thelab.mvc;

public class CoversSelectionPanel : PanelView
{
    [SerializeField] private float _hidingElementsTime;
    public CoversSelectionGrid Grid;
    public UILayoutSwitcher Switcher;
    public float PreEffectTime;

    public override void Awake()
    {
        base.Awake();
        app.model.Data.Covers.OnCoverBought += OnCoverBoughtHandler;
        app.model.Data.Covers.OnCoverSelected += OnCoverSelectedHandler;
    }

    public override void Initialize()
    {
        var covers = app.model.Game.Covers.GetAllResources();
        // One view model per cover resource, in the order the model returns them.
        Grid.Initialize(covers.Select(m => new CoverScelectionViewModel(m)));
    }

    private void OnCoverBoughtHandler(CoverData data)
    {
        // Acts on the grid's current element, not on the element matching the event data.
        Grid.CurrentElement.StartDissolve();
    }

    private void OnCoverSelectedHandler(CoverData data)
    {
        UpdateGrid(data);
        // The callback is a no-op. PreEffectTime controls how early the idle effect returns.
        Grid.CurrentElement.ActivateVisualEffects(() => {}, PreEffectTime);
    }

    private void UpdateGrid(CoverData coverData)
    {
        Grid.UpdateElements();
    }

    private void OnDestroy()
    {
        app.model.Data.Covers.OnCoverBought -= OnCoverBoughtHandler;
        app.model.Data.Covers.OnCoverSelected -= OnCoverSelectedHandler;
    }

    public void OnBackBtnHandler()
    {
        var homeView = app.model.Panels.GetPreviousPanel(this);
        homeView.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);
        // Elements are deactivated by name after the delay, while the move to the previous panel
        // starts right away.
        Invoke("HideElements", _hidingElementsTime);
        app.controller.Panels.MoveOnToPanel(homeView);
    }

    private void HideElements()
    {
        Grid.GetElements(false).ToList().ForEach(e => e.gameObject.SetActive(false));
    }

    public void OnNextBtnHandler()
    {
        // Buttons cannot switch away while the dissolve lock is set.
        if (Grid.CurrentElement.IsActionsLocked)
        {
            return;
        }
        Switcher.SwitchNext();
        Grid.UpdateElements();

    }

    public void OnPrevBtnHandler()
    {
        if (Grid.CurrentElement.IsActionsLocked)
        {
            return;
        }
        Switcher.SwitchPrevious();
        Grid.UpdateElements();
    }

    public void OnEnable()
    {
        Lean.Touch.LeanTouch.OnFingerSwipe += OnFingerSwipeHandler;
    }

    private void OnFingerSwipeHandler(Lean.Touch.LeanFinger obj)
    {
        // A leftward or zero horizontal swipe goes to the next cover, and a rightward swipe goes
        // to the previous one.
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
    }

    public void OnDisable()
    {
        Lean.Touch.LeanTouch.OnFingerSwipe -= OnFingerSwipeHandler;
    }
}
