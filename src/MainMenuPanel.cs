/*
 * The entry menu opens the worlds menu or the settings menu, and it shows or hides the top bar
 * when it appears.
 */
using DoozyUI;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanel : PanelView {


	#region Serialized Fields
	public Button GameButton;

	public Button SettingsButton;
	#endregion
	

	public void OnGameBtnClick () {
		app.controller.Panels.MoveOnToPanel<WorldsMenuPanel> ();
	}

	
	public void OnSettingsBtnClick () {
		app.controller.Panels.MoveOnToPanel<SettingsMenuPanel> ();
	}
	
	public override void Initialize () {
		
	}

	public override void OnPanelShow()
	{
		// Currency is refreshed before the top bar is shown. When the top panel is not showing,
		// the bar is hidden.
		if (IsTopPanelShowing) {
			app.view.Panels.InitializeCurrencyWithDragon();
			app.controller.Panels.ShowTopBar (TopBarElement);
		} else {
			app.controller.Panels.HideTopBar ();
		}
	}
}
