/*
 * Turns panel navigation requests into events that panel views react to, naming panels by their
 * type. Moving to a panel raises the hide-all event first and then a show event, and the top bar
 * has its own show and hide events. A two-entry history, filled through SetPreviousPanel, lets
 * MoveOntoPrevious go back to the most recent panel that isn't the one being left.
 */
using System;
using System.Linq;
using thelab.mvc;

public class PanelsModel : Model<App>
{
#region Event Definitions

    public event Action<Type> OnShowPanelEvent = a => { }; 
    public event Action<String> OnShowPanelByNameEvent = a => { }; 
    public event Action<Type> OnHidePanelEvent = a => { }; 

    public event Action<Type> OnHidePanelsWithout = a => { };
    public event Action OnHideAllPanels = () => { };

    public event Action<TopWidgetElement> OnShowTopBar = a => { };
    public event Action OnHideTopBar = () => { };

#endregion

    private PanelView _previousPanel;
    private PanelView _prevPreviousPanel;

    /// <summary>
    /// Skips the caller itself: with history A then B, asking from B gives A, while asking from any
    /// other panel gives B.
    /// </summary>
    public PanelView GetPreviousPanel(PanelView from)
    {
        if (from == _previousPanel)
        {
            return _prevPreviousPanel;
        }

        return _previousPanel;
    }

    public void MoveOnToPanel<TPanel>() where TPanel : PanelView
    {        
        HideAllPanels();
        OpenPanel<TPanel>();
    }

    public void MoveOnFromTo<TFrom, TTo>() where TFrom : PanelView where TTo : PanelView
    {
        HidePanel<TFrom>(p => { });
        OpenPanel<TTo>();
    }


    public void MoveOnToPanel(PanelView panel)
    {
        HideAllPanels();
        OpenPanel(panel);
    }

    public void MoveOnToPanel(Type panelType)
    {
        HideAllPanels();
        OnShowPanelEvent(panelType);
    }


    public void OpenPanel<TPanel>() where TPanel : PanelView
    {           
        OnShowPanelEvent(typeof(TPanel));      
    }

    public void OpenPanel(PanelView panel)
    {
        OnShowPanelEvent(panel.GetType());
    }

    public void HidePanel<TPanel>(Action<PanelView> callback) where TPanel : PanelView
    {
        OnHidePanelEvent(typeof(TPanel));
    }

    public void HidePanelsWithout<TPanel>(Action callback) where TPanel : PanelView
    {
        OnHidePanelsWithout(typeof(TPanel));
    }

    public void HideAllPanels()
    {
        OnHideAllPanels();
    }

    public void SetPreviousPanel(PanelView panel)
    {
        // Recording the same panel twice in a row is ignored, so the older entry is not pushed out
        // by a duplicate.
        if (panel == _previousPanel)
        {
            return;
        }

        _prevPreviousPanel = _previousPanel;
        _previousPanel = panel;
    }

    /// <summary>
    /// Back navigation; when the history is too short to name another panel, the panels stay as they are.
    /// </summary>
    public void MoveOntoPrevious(PanelView from)
    {
        if (GetPreviousPanel(from) == null)
        {
            return;
        }

        if (from == _previousPanel)
        {
            MoveOnToPanel(_prevPreviousPanel);
        }
        else
        {
            MoveOnToPanel(_previousPanel);
        }
    }

    public void ShowTopBar(TopWidgetElement element)
    {
        OnShowTopBar(element);
    }

    public void HideTopBar()
    {
        OnHideTopBar();
    }
}
