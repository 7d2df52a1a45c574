/// <summary>
/// The altar menu: picks between the cave elements and the dragons; back closes the altar menu.
/// </summary>
public class ContentCategoryPanel : PanelView
{
    public void OnCaveElementsBtnHandler()
    {
        MoveOnToNext(app.view.Panels.GetPanel<CaveElementsPanel>());
    }

    public void OnDragonsBtnHandler()
    {
        MoveOnToNext(app.view.Panels.GetPanel<DragonsMenuPanel>());
    }

    public void OnBackBtnHandler()
    {
        app.view.Cave.AltarView.MenuOpener.HideMenu();
    }

    private void MoveOnToNext(PanelView panel)
    {
        panel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Next);
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Next);
        app.controller.Panels.MoveOnToPanel(panel);
    }

    #region PanelView

    public override void Initialize()
    {
    }

    #endregion
}
