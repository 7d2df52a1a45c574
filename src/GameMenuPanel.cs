/*
 * Lets the player pick an item category, or unlock a locked one with currency. Awake wires the
 * widget events. A selection goes to the levels panel only when the item is already unlocked. An
 * unlock, whether requested by an element or confirmed in the confirm widget, happens only when
 * CanPay passes: it records the unlock and then spends the cost. While the panel is enabled,
 * LeanTouch swipe and finger-down events go to the objects widget.
 */
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

public class GameMenuPanel : PanelView
{
	public UIObjectsWidget ObjectsWidget;

	public UIObjectConfirmWidget ConfirmWidget;

	public override void Awake()
	{
		base.Awake();
		ObjectsWidget.OnItemsSelected += code =>
		{
			// A selection of a locked item does nothing.
			if (app.model.Data.GameProgress.IsObjectUnlock(code.code))
			{
				SelectItem(code.code);
			}
		};

		ObjectsWidget.OnItemsUnlocked += code =>
		{
			UnlockItem(code);
		};

		ConfirmWidget.OnUnlockApplied += OnUnlockAppliedHandler;
		ConfirmWidget.OnUnlockCanceled += ConfirmWidget_OnUnlockCanceled;
	}

	#region Handlers

	public void OnBackBtnHandler()
	{
		WorldsMenuPanel panel = app.view.Panels.GetPanel<WorldsMenuPanel>();
		panel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
		SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);

		// Effects are disabled and the objects are hidden before moving back to the worlds menu.
		ObjectsWidget.DisableAllEffects();
		ObjectsWidget.HideAll();
		app.controller.Panels.MoveOnToPanel(panel);
	}

	#endregion

	#region Other

	public override void Initialize()
	{
		ObjectsWidget.ShowAll();
		ObjectsWidget.Initialize();
	}

	void UnlockItem(UIObjectSelectElement code)
	{
		// With too little currency nothing happens. Otherwise the unlock is recorded, the cost is
		// spent, and the widget is rebuilt without switching once the unlock effects finish.
		if (app.model.Data.Currency.CanPay(code.GetModel.UnlockCost))
		{
			app.controller.Data.Progress.UnlockItem(code.GetModel.code);
			app.controller.Data.Currency.SpendCost(code.GetModel.UnlockCost);
			code.UnlockWithEffects(() =>
			{
				ObjectsWidget.InitializeWithoutSwitch();
			});
		}
	}

	void SelectItem(ItemType code)
	{
		app.controller.Game.SetCurrentItemModel(code);
		LevelsMenuPanel panel = app.view.Panels.GetPanel<LevelsMenuPanel>();
		app.controller.Panels.MoveOnToPanel(panel);
	}

	void OnUnlockAppliedHandler(ItemsModel _itemsModel)
	{
		// A null model is ignored, and so is a model the player cannot pay for. In both cases the
		// widget stays as it was.
		if (_itemsModel != null && app.model.Data.Currency.CanPay(_itemsModel.UnlockCost))
		{
			app.controller.Data.Progress.UnlockItem(_itemsModel.code);
			app.controller.Data.Currency.SpendCost(_itemsModel.UnlockCost);
			ObjectsWidget.Show();
			ObjectsWidget.InitializeWithoutSwitch();
		}
	}

	void ConfirmWidget_OnUnlockCanceled(ItemsModel obj)
	{
		// Cancelling only shows the objects widget again.
		ObjectsWidget.Show();
	}

	#endregion

	public void OnEnable()
	{
		// These subscriptions are removed in OnDisable, so the widget gets touch input only while
		// this panel is enabled.
		LeanTouch.OnFingerSwipe += ObjectsWidget.OnFingerSwipeHandler;
		LeanTouch.OnFingerDown += ObjectsWidget.OnFingerDownHandler;
	}

	public void OnDisable()
	{
		LeanTouch.OnFingerSwipe -= ObjectsWidget.OnFingerSwipeHandler;
		LeanTouch.OnFingerDown -= ObjectsWidget.OnFingerDownHandler;
	}
}
