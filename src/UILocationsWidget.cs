/*
 * A carousel of location cards driven by UIElementsScrolling. _elements must be in the same order
 * as the scroll positions, because CurrentElement indexes _elements by Scrolling.CurrentIndex.
 * Buttons and swipes move one step at a time. Moves are refused at either end or while the current
 * card plays its unlock effect. After a move or a selection only the current card stays active.
 * Each card's selection and unlock are re-raised as OnLocationSelected and OnLocationUnlocked.
 */
using ObreMex.SuperInvoke;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class UILocationsWidget : View<App>
{
    public UIElementsScrolling Scrolling;
    public Text LocationText;
    public float Margin;
    public UILocationSelectElement ElementPrefab;

    [SerializeField]
    private List<UILocationSelectElement> _elements;

    [Header("Параметры пролистывания")]
    public float ClickInterval;
    private float _prevClickTime;
    private Vector2 _registeredClickPosition;
    /// <summary>
    /// Read by each card to tell a swipe from a tap.
    /// </summary>
    public float MinSwipeMagnitude
    {
        get
        {
            return app.model.Data.Configuration.General.MinSwipeMagnitude;
        }
    }

    /// <summary>
    /// Linear search that returns -1 when no element has that location.
    /// </summary>
    public int GetLocationScrollIndex(Locations loc)
    {
        for(int i = 0; i < _elements.Count; i++)
        {
            if(_elements[i].GetModel.Location == loc)
            {
                return i;
            }
        }
        return -1;
    }

    public void OnFingerSwipeHandler(LeanFinger obj)
    {
        // A leftward or zero horizontal swipe moves forward; a rightward one moves back.
        if(obj.SwipeDelta.x <= 0)
        {
            SetNextLocation();
        }
        else
        {
            SetPrevLocation();
        }
    }

    public void OnNextBtnHandler()
    {
        // With ClickInterval 0.5, a press at 3.0 s is accepted, one at 3.3 s is ignored and one at
        // 3.6 s is accepted.
        if (Time.time < _prevClickTime + ClickInterval)
        {
            return;
        }
        _prevClickTime = Time.time;

        SetNextLocation();
    }

    /// <summary>
    /// Задает следующю локацию на карте
    /// </summary>
    private void SetNextLocation()
    {
        if (Scrolling.CurrentIndex == Scrolling.ScrollingElements.Count() - 1 || CurrentElement.IsEffectActive)
        {
            return;
        }

        // The next card is activated before the scroll starts so it is visible while it animates
        // in. The callback then deactivates every card but the current one.
        Scrolling.NextElement.gameObject.SetActive(true);
        Scrolling.SetNextElement(() =>
        {
            HideWithoutCurrent();
        });

        // LevelString reads CurrentElement, so the text shows whichever card
        // Scrolling.CurrentIndex points to at this moment.
        LocationText.text = LevelString;
    }

    public void OnPrevBtnHandler()
    {
        if (Time.time < _prevClickTime + ClickInterval)
        {
            return;
        }
        _prevClickTime = Time.time;

        SetPrevLocation();
    }
    /// <summary>
    /// Задает предыдущую локацию на карте
    /// </summary>
    private void SetPrevLocation()
    {
        if (Scrolling.CurrentIndex == 0 || CurrentElement.IsEffectActive)
        {
            return;
        }

        Scrolling.PreviousElement.gameObject.SetActive(true);
        Scrolling.SetPrevElement(() =>
        {
            HideWithoutCurrent();
        });
        LocationText.text = LevelString;
    }

    public UILocationSelectElement CurrentElement
    {
        get
        {
            return _elements[Scrolling.CurrentIndex];
        }
    }

    #region Level
    /// <summary>
    /// Starting with empty handlers lets the events be raised without a null check.
    /// </summary>
    public event Action<LocationModel> OnLocationSelected = (a) => { };
    public event Action<UILocationSelectElement> OnLocationUnlocked = (a) => { };

    public IEnumerable<UILocationSelectElement> Elements
    {
        get
        {
            return _elements;
        }
    }

    /// <summary>
    /// Cards are initialized first because CurrentLocationIndex and LevelString both read their
    /// models.
    /// </summary>
    public void InitializeLevels()
    {
        foreach (var l in Elements)
        {
            l.Initialize();
        }

        if (app.model.Game.Scene.Locations.CurrentLocation != null)
        {
            Scrolling.SetElementWithoutAnimation(CurrentLocationIndex);
        }
        else
        {
            // With no current location stored, the carousel starts at the first card.
            Scrolling.SetElementWithoutAnimation(0);
        }

        LocationText.text = LevelString;
        HideWithoutCurrent();
    }

    public void OnFingerDownHandler(LeanFinger obj)
    {
        RegisterTouch(obj);
    }

    private void RegisterTouch(LeanFinger obj)
    {
        _registeredClickPosition = obj.StartScreenPosition;
    }


    /// <summary>
    /// An index outside 0..Count-1 is ignored. Otherwise all cards are hidden and only the target
    /// is activated before it is positioned.
    /// </summary>
    public void SetWithoutAnimation(int index)
    {
        if(index < 0 || index > _elements.Count - 1)
        {
            return;
        }

        var element = _elements[index];

        HideAll();
        element.gameObject.SetActive(true);
        Scrolling.SetElementWithoutAnimation(index);
        LocationText.text = LevelString;
        HideWithoutCurrent();
    }

    private UILocationSelectElement ElementWithCurrentLocation
    {
        get
        {
            // Matched by reference against the scene's CurrentLocation model.
            return Elements.FirstOrDefault(e => e.GetModel == app.model.Game.Scene.Locations.CurrentLocation);
        }
    }

    private int CurrentLocationIndex
    {
        get
        {
            return Elements.IndexOf(e => e == ElementWithCurrentLocation);
        }
    }

    private string LevelString
    {
        get
        {
            // English names are only upper-cased. Every other localization also turns each space
            // into a line break, so "DARK FOREST" shows on two lines.
            return app.model.Settings.CurrentLocalization == Localization.English ? CurrentElement.GetLocationName.ToUpper() : CurrentElement.GetLocationName.ToUpper().Replace(" ", "\n");
        }
    }

    public void Level_OnLevelUnlocked(UILocationSelectElement obj)
    {
        OnLocationUnlocked(obj);
    }

    public void Level_OnLevelSelected(LocationModel obj)
    {
        OnLocationSelected(obj);
        // Hiding the other cards after the event ensures only the current card stays visible.
        HideWithoutCurrent();
    }

    public void DisableAllEffects()
    {
        Elements.ToList().ForEach(e => e.UnlockEffect.gameObject.SetActive(false));
    }

    private void HideWithoutCurrent()
    {
        foreach (UILocationSelectElement e in Elements)
        {
            // CurrentElement is re-read for each card and compares by reference.
            e.gameObject.SetActive(e == CurrentElement);
        }
    }

    private void HideAll()
    {
        foreach (UILocationSelectElement e in Elements)
        {
            e.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Refreshes every card from its model without moving the carousel or changing which cards are
    /// visible.
    /// </summary>
    public void InitializeWithoutSwitch()
    {
        foreach (var l in Elements)
        {
            l.Initialize();
        }
    }
    #endregion
}
