/// <summary>
/// Hosts the cave element widget: while enabled it routes swipes and unlock requests to the widget,
/// unlocks an element when the player can pay and its prerequisites are met, and on back navigation
/// clears effects and hides elements before moving to the content category panel.
/// </summary>
public class CaveElementsPanel : PanelView
{
	public UICaveElementsWidget ElementsWidget;

	public void OnBackBtnHandler()
	{
		var contentView = app.view.Panels.GetPanel<ContentCategoryPanel>();
		contentView.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
		SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);
		ElementsWidget.DisableAllEffects();
		ElementsWidget.HideAll();
		app.controller.Panels.MoveOnToPanel(contentView);
	}

	public override void Initialize()
	{
		ElementsWidget.ShowAll();
		ElementsWidget.Initialize();
	}

	private void UnlockItem(UICaveSelectElement element)
	{
		// Both checks must pass, otherwise the unlock request is silently ignored.
		if (app.model.Data.Currency.CanPay(element.UnlockCost) &&
 app.model.Data.Cave.RequiredElementsUnlocked(element.ElementCode))
		{
			// The controller records the unlock first. The effect callback then re-initializes
			// every card without changing the scroll position, so cards that depended on this one
			// refresh in place.
			app.controller.Cave.UnlockElement(element.ElementCode);
			element.UnlockWithEffects(
				() => ElementsWidget.InitializeWithoutSwitch()
			);
		}
	}

	public void OnEnable()
	{
		Lean.Touch.LeanTouch.OnFingerSwipe += ElementsWidget.OnFingerSwipeHandler;
		ElementsWidget.OnItemsUnlocked += UnlockItem;
	}

	public void OnDisable()
	{
		Lean.Touch.LeanTouch.OnFingerSwipe -= ElementsWidget.OnFingerSwipeHandler;
		ElementsWidget.OnItemsUnlocked -= UnlockItem;
	}
}
