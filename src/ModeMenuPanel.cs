/*
 * Panel for choosing a game mode. Its button handlers either set the quest or arcade mode through
 * the game controller or go back to the main menu panel.
 */
using UnityEngine;


public class ModeMenuPanel : PanelView
{
    //Buttons Delegates


    public void OnQuestButtonClick()
    {
        app.controller.Game.SetCurrentGameMode(GameModeModel.Code.Quest);
    }

    public void OnArcadeButtonClick()
    {
        app.controller.Game.SetCurrentGameMode(GameModeModel.Code.Arcade);
    }

    public void OnBackBtnHandler()
    {
        var lMenu = app.view.Panels.GetPanel<MainMenuPanel>();
        // Both panels get their Previous-order animations before MoveOnToPanel is called.
        lMenu.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);
        app.controller.Panels.MoveOnToPanel(lMenu);
    }

    #region PanelView

    public override void Initialize()
    {
    }

    #endregion
}
