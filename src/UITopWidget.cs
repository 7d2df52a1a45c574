/*
 * Runs the menus' top bar. It swaps between two element groups, opens one confirmation or info
 * panel at a time and routes their apply and cancel buttons. It also refreshes the currency
 * displays when the data model reports coin or cover changes. Model events are subscribed in Awake
 * and removed in OnDestroy with the same handlers. Panels open and close through UIElement.Show
 * and Hide with false, and group swaps go through UIManager or a delayed show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine.UI;
using I2.Loc;
using thelab.mvc;
using DG.Tweening;

[RequireComponent(typeof(RectTransform))]
public class UITopWidget : View<App>
{
	UIElement _cachedElement;
	/// <summary>
	/// Obtained with AddMissingComponent on first use and then cached; Visible reads through it.
	/// </summary>
	public UIElement UIElement {
		get {
			if(_cachedElement==null) {
				_cachedElement = gameObject.AddMissingComponent<UIElement>();
			}
			return _cachedElement;
		}
	}
	public UIElement MainUITopElements;
	public UIElement OtherUITopElements;
	[SerializeField] private UIElement _googleUIElement;
	[SerializeField] private UIElement _restoreUIElement;
	[SerializeField] private UIElement _quitUIElement;
	[SerializeField] private UIElement _supportUIElement;
	[SerializeField] private UIElement _helpUIElement;
	[SerializeField] private UISupportWidget SupportWidget;
	public Text RestoreText;
	public float AnimationDuration;
	public float AnimationLimit;
	RectTransform _rectCached;
	public RectTransform RectCached {
		get {
			if(_rectCached == null) {
				_rectCached = gameObject.AddMissingComponent<RectTransform>();
			}
			return _rectCached;
		}
	}

	[Header ("UI ELEMENTS")]
	public UIMenuCrystalsIndicator CrystalsWidget;
	public UIDragonProgressWidget DragonProgress;
	public UICurrencyPopUpWidget CoinsText;
	public UIRewardedAdsButton RewardedAdsButton;

	[Header("Animation parameters")]
	public float BlinkTime;
	public float BlinkScale;
	public RectTransform CoinsRoot;

	/// <summary>
	/// Each open handler is gated by IsAnyAdditionalPanelShowed, so a second panel cannot open over
	/// one already visible; the apply and cancel handlers are not gated.
	/// </summary>
	public void OnSupportBtnClick()
	{
		if (!IsAnyAdditionalPanelShowed)
		{
			_supportUIElement.Show(false);
		}
	}
	public void OnGoogleBtnClick()
	{
		if (!IsAnyAdditionalPanelShowed)
		{
			_googleUIElement.Show(false);
		}
	}
	public void OnExitBtnClick()
	{
		if (!IsAnyAdditionalPanelShowed)
		{
			_quitUIElement.Show(false);
		}
	}

	/// <summary>
	/// Sets the cave exit flag before opening the fixed link and quitting.
	/// </summary>
	public void OnQuitApplyBtnClick()
	{
		app.controller.Cave.SetExitByPortal(true);
		Application.OpenURL("https://goo.gl/FhAHnu");
		Application.Quit();
	}

	public void OnQuitCancelBtnClick()
	{
		_quitUIElement.Hide(false);
	}

	public void OnGoogleApplyBtnClick()
	{
		_googleUIElement.Hide(false);
	}

	public void OnGoogleCancelBtnClick()
	{
		_googleUIElement.Hide(false);
	}

	public void OnHelpBtnClick()
	{
		if (!IsAnyAdditionalPanelShowed)
		{
			_helpUIElement.Show(false);
		}
	}

	public void OnHelpApplyBtnClick()
	{
		_helpUIElement.Hide(false);
	}

	public void OnAdsBtnClick()
	{
		var shopMenu = app.view.Panels.GetPanel<ShopMenuPanel>();
		app.controller.Panels.MoveOnToPanel(shopMenu);
		shopMenu.MoveToAds();
	}

	public void OnRestoreBtnClick()
	{
		if (!IsAnyAdditionalPanelShowed)
		{
			// The label is chosen before the panel shows, so it matches what apply will do. With
			// ResetWhenRestore set, apply deletes all PlayerPrefs and quits; otherwise it restores
			// purchases.
			RestoreText.text = app.view.Game.ResetWhenRestore ? ScriptLocalization.Get("UI/Screens/Main/RestoreTemp").ToUpper() : ScriptLocalization.Get("UI/Screens/Main/Restore").ToUpper();
			_restoreUIElement.Show(false);
		}
	}

	public void OnRestoreApplyBtnClick()
	{
		_restoreUIElement.Hide(false);
		if (app.view.Game.ResetWhenRestore)
		{
			PlayerPrefs.DeleteAll();
			Application.Quit();
		} else
		{
			app.controller.Platform.Purchases.RestorePurchases();
		}
	}

	public void OnRestoreCancelBtnClick()
	{
		_restoreUIElement.Hide(false);
	}

	/// <summary>
	/// Does nothing until both groups are assigned. With neither group visible, the requested one
	/// is shown at once through UIManager by name. If one is visible, the other is hidden and the
	/// requested one is shown after a delay, so the two do not animate together.
	/// </summary>
	public void Show(TopWidgetElement element)
	{
		if (MainUITopElements == null || OtherUITopElements == null)
		{
			return;
		}
		if (!MainUITopElements.isVisible && !OtherUITopElements.isVisible) {
			switch (element)
			{
			case TopWidgetElement.Main:
				if (!MainUITopElements.isVisible)
				{
					UIManager.ShowUiElement(MainUITopElements.elementName);
				}
				break;

			case TopWidgetElement.Other:
				if (!OtherUITopElements.isVisible)
				{
					UIManager.ShowUiElement(OtherUITopElements.elementName);
				}
				break;
			}
		} else {
			switch (element)
			{
			case TopWidgetElement.Main:
				if (MainUITopElements.isVisible) return;
				else
				{
					Hide(TopWidgetElement.Other);
					StartCoroutine(ShowElementCoroutine(TopWidgetElement.Main));
				}
				break;

			case TopWidgetElement.Other:
				if (OtherUITopElements.isVisible) return;
				else
				{
					Hide(TopWidgetElement.Main);
					StartCoroutine(ShowElementCoroutine(TopWidgetElement.Other));
				}
				break;
			}
		}
	}

	public IEnumerator ShowElementCoroutine(TopWidgetElement element)
	{
		// The delay is AnimationDuration minus AnimationLimit on scaled time: 0.5 and 0.1 start
		// the show 0.4 seconds after the hide. Visibility is checked again after the wait, since
		// it may have changed meanwhile.
		yield return new WaitForSeconds(AnimationDuration-AnimationLimit);
		switch (element)
		{
		case TopWidgetElement.Main:
			if (!MainUITopElements.isVisible)
			{
				MainUITopElements.Show(false);
			}
			break;

		case TopWidgetElement.Other:
			if (!OtherUITopElements.isVisible)
			{
				OtherUITopElements.Show(false);
			}
			break;
		}
	}

	/// <summary>
	/// Both groups must be assigned here, as neither is checked for null.
	/// </summary>
	public void Hide()
	{
		if (MainUITopElements.isVisible)
		{
			MainUITopElements.Hide(false);
		}
		if (OtherUITopElements.isVisible)
		{
			OtherUITopElements.Hide(false);
		}
	}

	public void Hide(TopWidgetElement element)
	{
		switch (element)
		{
		case TopWidgetElement.Main:
			if (MainUITopElements.isVisible)
			{
				MainUITopElements.Hide(false);
			}
			break;

		case TopWidgetElement.Other:
			if (OtherUITopElements.isVisible)
			{
				OtherUITopElements.Hide(false);
			}
			break;
		}
	}

	public override void Awake() {
		base.Awake();
		app.model.Data.Covers.OnCoverBought += OnCoverBoughtHandler;
		app.model.Data.Currency.OnCoinsSpend += OnCoinsUpdateHandler;
		app.model.Data.Currency.OnCoinsAdded += OnCoinsUpdateHandler;
	}

	/// <summary>
	/// The spend and add events share this handler; the amount is ignored and the panels reload
	/// their coins with true.
	/// </summary>
	void OnCoinsUpdateHandler (int obj)
	{
		app.view.Panels.InitializeCoins (true);
	}

	public bool Visible{
		get{
			return UIElement.isVisible;
		}
	}

	/// <summary>
	/// Works as a toggle: outside the cave it goes there, and inside it hides the altar menu.
	/// </summary>
	public void OnCaveBtnHandler ()
	{
		
		if (!app.model.Cave.IsInCave) {
			app.controller.Cave.GoToCave ();
		} else {
			app.view.Cave.AltarView.MenuOpener.HideMenu();
		}
	}

	public void OnCoverBoughtHandler(CoverData data)
	{
		app.view.Panels.InitializeCurrencyWithDragon();
	}

	void OnDestroy() {
		app.model.Data.Covers.OnCoverBought -= OnCoverBoughtHandler;
		app.model.Data.Currency.OnCoinsSpend -= OnCoinsUpdateHandler;
		app.model.Data.Currency.OnCoinsAdded -= OnCoinsUpdateHandler;
	}

	public void OnShopBtnHandler ()
	{
		app.controller.Panels.MoveOnToPanel<ShopMenuPanel>();
	}

	/// <summary>
	/// Scales up to BlinkScale over half of BlinkTime with an ease-in, then back to one over the
	/// other half with an ease-out, both on unscaled time. A BlinkTime of 0.4 gives 0.2 seconds
	/// each way.
	/// </summary>
	public void AnimateBlink(RectTransform rectTransform)
	{
		rectTransform.DOScale(Vector3.one * BlinkScale, BlinkTime/2f).SetEase(Ease.InCubic).SetUpdate(true).OnComplete(() => {
			rectTransform.DOScale(Vector3.one, BlinkTime/2f).SetEase(Ease.OutCubic).SetUpdate(true);
		});
	}

	/// <summary>
	/// True while any of the five extra panels is visible.
	/// </summary>
	private bool IsAnyAdditionalPanelShowed
	{
		get
		{
			return _googleUIElement.isVisible || _quitUIElement.isVisible || _supportUIElement.isVisible || _helpUIElement.isVisible || _restoreUIElement.isVisible;
		}
	}
}
