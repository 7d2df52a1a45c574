/*
 * Lets the player browse a fixed list of object sets, one UIObjectSelectElement per scrolling
 * position, by swipe or by next/previous buttons. It shows the localized name of the set in view.
 * Elements and Scrolling are indexed together, so CurrentElement is Elements at
 * Scrolling.CurrentIndex. A move activates the target element, animates the scroll, then
 * deactivates every element except the current one. Card clicks and unlocks from the elements are
 * passed on through the two events. Initialize sets up every element and jumps without animation
 * to the set that matches the game's current items, or to the first one.
 */
using System;
using System.Linq;
using DoozyUI;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIElement))]
public class UIObjectsWidget : View<App>
{
    public UIElementsScrolling Scrolling;

    public Text ObjectsText;

    public UIObjectSelectElement[] Elements;

    [Header("Параметры пролистывания")] 
    public float ClickInterval;
    
    private float _prevClickTime;
    
    private UIElement _uiElement;
    
    private Vector2 _registeredClickPosition;

    public float MinSwipeMagnitude
    {
        get { return app.model.Data.Configuration.General.MinSwipeMagnitude; }
    }

    public event Action<ItemsModel> OnItemsSelected = (a) => { };
    public event Action<UIObjectSelectElement> OnItemsUnlocked = (a) => { };
    
    public UIElement UIElementCached
    {
        get
        {
            if (_uiElement == null) _uiElement = GetComponent<UIElement>();
            return _uiElement;
        }
    }

    #region Swipe

    public void OnFingerSwipeHandler(LeanFinger obj)
    {
        // A zero or leftward swipe goes forward and a rightward swipe goes back. Swipes bypass the
        // button click interval.
        if (obj.SwipeDelta.x <= 0)
        {
            SetNextObjects();
        }
        else
        {
            SetPrevObjects();
        }
    }

    #endregion

    #region Changer

    public void OnNextBtnHandler()
    {
        // A click within ClickInterval seconds of the last accepted click is ignored. With 0.5, a
        // click at 10.3 after one at 10.0 does nothing.
        if (Time.time < _prevClickTime + ClickInterval) return;
        _prevClickTime = Time.time;
        
        SetNextObjects();
    }

    private void SetNextObjects()
    {
        // No move past the last position, nor while the current element's effect is active.
        if (Scrolling.CurrentIndex == Scrolling.ScrollingElements.Count() - 1 ||
            CurrentElement.IsEffectActive) return;

        // The target is activated before scrolling so it is visible as it slides in; the other
        // elements are hidden only in the scroll's callback.
        Scrolling.NextElement.gameObject.SetActive(true);
        Scrolling.SetNextElement(() =>
        {
            HideWithoutCurrent();
        });
        ObjectsText.text = LevelString;
    }

    public void OnPrevBtnHandler()
    {
        if (Time.time < _prevClickTime + ClickInterval) return;
        _prevClickTime = Time.time;
        
        SetPrevObjects();
    }

    private void SetPrevObjects()
    {
        // No move before the first position, nor while the current element's effect is active.
        if (Scrolling.CurrentIndex == 0 || CurrentElement.IsEffectActive) return;

        Scrolling.PreviousElement.gameObject.SetActive(true);
        Scrolling.SetPrevElement(() =>
        {
            HideWithoutCurrent();
        });
        ObjectsText.text = LevelString;
    }
    
    private void HideWithoutCurrent()
    {
        foreach (var element in Elements)
        {
            element.gameObject.SetActive(element == CurrentElement);
        }
    }

    #endregion

    #region Objects

    public UIObjectSelectElement CurrentElement
    {
        get { return Elements[Scrolling.CurrentIndex]; }
    }

    private string LevelString
    {
        get 
        { 
            // The name comes from the scrolling position, not from the element. Positions above 5
            // show UNKNOWN.
            switch(Scrolling.CurrentIndex)
            {
                case 0:
                    return I2.Loc.ScriptLocalization.Get("Game/Objects types/Alphabet").ToUpper();
                case 1:
                    return I2.Loc.ScriptLocalization.Get("Game/Objects types/Fruits").ToUpper();
                case 2:
                    return I2.Loc.ScriptLocalization.Get("Game/Objects types/Flowers").ToUpper();
                case 3:
                    return I2.Loc.ScriptLocalization.Get("Game/Objects types/Cars").ToUpper();
                case 4:
                    return I2.Loc.ScriptLocalization.Get("Game/Objects types/Candies").ToUpper();
                case 5:
                    return I2.Loc.ScriptLocalization.Get("Game/Objects types/Animals").ToUpper();
                default:
                    return "UNKNOWN";
            }
        }
    }

    #endregion
    
    #region Objects registration

    public void OnFingerDownHandler(LeanFinger obj)
    {
        RegisterTouch(obj);
    }

    private void RegisterTouch(LeanFinger obj)
    {
        _registeredClickPosition = obj.StartScreenPosition;
    }
    
    public void OnCardClickedHandler(ItemsModel model)
    {
        OnItemsSelected(model);
    }

    public void OnCardUnlockHandler(UIObjectSelectElement element)
    {
        OnItemsUnlocked(element);
    }

    #endregion

    #region Initialize

    public void Initialize()
    {
        foreach (var element in Elements)
        {
            element.Initialize();
        }
        
        // When a current items model exists, the element whose ElementCode equals that model's
        // code decides the start position.
        if (app.model.Game.CurrentItemsModel != null)
        {
            Scrolling.SetElementWithoutAnimation(CurrentObjectsIndex);
        }
        else
        {
            Scrolling.SetElementWithoutAnimation(0);
        }
        
        // Hiding runs after the position is set, so the element left active is the new current
        // one.
        HideWithoutCurrent();
        ObjectsText.text = LevelString;
    }

    private UIObjectSelectElement ElementWithCurrentObjectModel
    {
        // FirstOrDefault yields null when no element's code matches.
        get { return Elements.FirstOrDefault(e => e.ElementCode == app.model.Game.CurrentItemsModel.code); }
    }

    private int CurrentObjectsIndex
    {
        get { return Elements.IndexOf(e => e == ElementWithCurrentObjectModel); }
    }

    /// <summary>
    /// Refreshes the elements but leaves the scroll position, the visible elements and the label as
    /// they are.
    /// </summary>
    public void InitializeWithoutSwitch()
    {
        foreach (var element in Elements)
        {
            element.Initialize();
        }
    }

    #endregion

    #region Show / Hide

    public void Show()
    {
        UIElementCached.Show(false);
    }

    public void Hide()
    {
        UIElementCached.Hide(false);
    }

    public void HideAll()
    {
        foreach (var element in Elements)
        {
            element.gameObject.SetActive(false);
        }
    }

    public void ShowAll()
    {
        foreach (var element in Elements)
        {
            element.gameObject.SetActive(true);
        }
    }

    public void DisableAllEffects()
    {
        // Only each element's unlock effect object is turned off; the elements themselves stay as
        // they are.
        Elements.ToList().ForEach((e) => e.UnlockEffect.gameObject.SetActive(false));
    }

    #endregion
}
