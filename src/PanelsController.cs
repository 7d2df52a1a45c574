/*
 * Front for panel navigation. Move, open, previous-panel and top-bar calls are forwarded to the
 * panels model. The preload panel is a view held directly by this controller and is shown or
 * hidden here without the model.
 */
using UnityEngine;

public class PanelsController : thelab.mvc.Controller<App>
{
    [SerializeField]
    PreloadPanel _preloadPanel;
    public PreloadPanel PreloadPanel { get { return _preloadPanel; } }

    private PanelsModel _model { get { return app.model.Panels; } }

    #region Game API

    public void MoveOnToPanel<TPanel>() where TPanel : PanelView
    {
        _model.MoveOnToPanel<TPanel>();
    }
    public void MoveOnFromTo<TFrom, TTo>() where TFrom : PanelView where TTo : PanelView
    {
        _model.MoveOnFromTo<TFrom, TTo>();
    }

    public void MoveOnToPanel(PanelView panel)
    {
        _model.MoveOnToPanel(panel);
    }
    /// <summary>
    /// The type-based overload lets CaveModel return to a panel it recorded only by its runtime
    /// type.
    /// </summary>
    public void MoveOnToPanel(System.Type panelType)
    {
        _model.MoveOnToPanel(panelType);
    }

    public void SetAsPrevious(PanelView panel)
    {
        _model.SetPreviousPanel(panel);
    }

    public void MoveOntoPrevious(PanelView from)
    {
        _model.MoveOntoPrevious(from);
    }

    public void OpenPanel<TPanel>() where TPanel : PanelView
    {
        _model.OpenPanel<TPanel>();
    }
    public void OpenPanel(PanelView panel)
    {
        _model.OpenPanel(panel);
    }

    public void ShowTopBar(TopWidgetElement element)
    {
        _model.ShowTopBar(element);
    }

    public void HideTopBar()
    {
        _model.HideTopBar();
    }

    public void ShowPreloadPanel()
    {
        // Scene loads in GameController and CaveModel show this panel first and hide it in their
        // completion callbacks.
        _preloadPanel.Show();
    }

    public void HidePreloadPanel()
    {
        _preloadPanel.Hide();
    }

    #endregion
}
