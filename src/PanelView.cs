/*
 * Base for DoozyUI panels. Each panel lazily gets a UIElement on its own object and shows or hides
 * through UIManager by that element's name. On show, it re-runs the subclass's Initialize and
 * updates the shared top bar. The animation setters switch the element between move and fade
 * transitions, so callers pick one before calling Show or Hide.
 */
using UnityEngine;
using DoozyUI;

public abstract class PanelView : thelab.mvc.View<App>
{
    private UIElement _cachedElement;

    [Tooltip("Отображается ли топ-бар на данной панели;")]
    public bool IsTopPanelShowing;
    public TopWidgetElement TopBarElement;

    public abstract void Initialize();

    public UIElement UIElement {
        get {
            // The component is looked up or added once, then served from the cache.
            if (_cachedElement == null)
                _cachedElement = gameObject.AddMissingComponent<UIElement>();
             
            return _cachedElement;
        }
    }

    public Camera UICamera
    {
        get
        {
            // Searches two levels up the hierarchy, so the panel must sit under a parent whose
            // parent contains the UI camera.
            return transform.parent.parent.GetComponentInChildren<Camera>();
        }
    }

    public virtual void Show()
    {
        // Visibility checks make repeated Show calls do nothing; Hide guards itself the same way.
        if (UIElement.isVisible)
            return;

        UIManager.ShowUiElement(UIElement.elementName);

       
    }

    public virtual void Hide()
    {
        if (!UIElement.isVisible)
            return;

        UIManager.HideUiElement(UIElement.elementName);
    }

    public virtual void OnPanelHide()
    {  
        // Hiding records this panel as the previous one in the panels controller.
        app.controller.Panels.SetAsPrevious(this);
    }

    public void OnPanelHideWithoutSaving()
    {
    }

    //!Работа топ-бара; 
    public virtual void OnPanelShow()
    {
        // Initialize runs on every show, not once, so subclasses reset their state here.
        Initialize();
        if(IsTopPanelShowing)
        {
            // The currency display is refreshed before the top bar appears.
            app.view.Panels.InitializeCurrencyWithDragon();
            app.controller.Panels.ShowTopBar(TopBarElement);
        }            
        else
        {
            app.controller.Panels.HideTopBar();
        }           
            
        
    }

    public virtual void OnPanelShowWithoutSound()
    {
        Initialize();
    }

    //!Конец работы топ-бара;

    public virtual void OnPanelShowAfterAnimation()
    {
        SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Next);
    }

    public virtual void OnPanelHideAfterAnimation()
    {
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Next);      
    }
 
    public void SetMoveAnimation(PanelsView.PanelsAnimation animation, PanelsView.PanelsOrder order)
    {
        UIElement.SetMoveAnimationsEnabled = true;
        UIElement.SetFadeAnimationsEnabled = false;

        if (animation == PanelsView.PanelsAnimation.Show)
        {
            // Next moves content leftward: a shown panel enters from the right, and a hidden one
            // leaves to the left. Previous mirrors both directions.
            UIElement.SetMoveInFrom = (order == PanelsView.PanelsOrder.Next) ? UIAnimator.MoveDetails.MiddleRight : UIAnimator.MoveDetails.MiddleLeft;
        }
        else
        {
            UIElement.SetMoveOutTo = (order == PanelsView.PanelsOrder.Next) ? UIAnimator.MoveDetails.MiddleLeft : UIAnimator.MoveDetails.MiddleRight;
        }
    }

    public void SetFadeAnimation(PanelsView.PanelsAnimation animation)
    {
        // Only the enabled flags change, and show and hide get the same settings.
        UIElement.SetMoveAnimationsEnabled = false;
        UIElement.SetFadeAnimationsEnabled = true;
    }

    public string PanelName
    {
        get { return UIElement.elementName; }
    }

    public bool isVisible
    {
        get
        {
            return UIElement.isVisible;
        }
    }
}
