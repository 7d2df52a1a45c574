/*
 * Gathers every CaveElementView below it and coordinates them. When one area is entered, all
 * others are deactivated and the entry is raised again through OnAreaEnteredEvent. Unlocking
 * activates the matching child's GameObject, either at Start from the model's unlocked list or
 * later through its unlock event. A dragon reset in the arena is treated as entering the Arena
 * area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;

public class CaveElementsView : View<App>
{
    public event Action<CaveElement> OnAreaEnteredEvent = delegate { };

    private List<CaveElementView> _caveElements = new List<CaveElementView>();

    public override void Awake()
    {
        base.Awake();
        // The true flag includes inactive children, which locked elements stay until Unlock
        // activates them.
        _caveElements = GetComponentsInChildren<CaveElementView>(true).ToList();
        app.model.Data.Cave.OnElementUnlocked += OnElementUnlocked;
        foreach (var caveElement in _caveElements)
        {
            caveElement.OnAreaEntered += OnAreaEntered;
        }

        app.view.Cave.Arena.OnDragonReset += ResetElements;
    }

    private void ResetElements()
    {
        OnAreaEntered(CaveElement.Arena);
    }

    private void OnAreaEntered(CaveElement enteredArea)
    {
        foreach (var caveElement in _caveElements)
        {
            // The entered area keeps its state; SetActive(false) is called only on the others.
            if (caveElement.Id == enteredArea)
            {
                continue;
            }

            caveElement.SetActive(false);
        }

        OnAreaEnteredEvent.Invoke(enteredArea);
    }

    private void OnElementUnlocked(CaveElement caveElement)
    {
        CaveElementView view = GetElementById(caveElement);
        if (view == null)
        {
            return;
        }

        view.Unlock();
    }

    private void Start()
    {
        foreach (var caveElement in app.model.Data.Cave.GetUnlockedElements())
        {
            CaveElementView view = GetElementById(caveElement.id);
            if (view == null)
            {
                continue;
            }

            view.Unlock();
        }
    }

    public CaveElementView GetElementById(CaveElement id)
    {
        // Returns null when no child has that Id, and callers here skip such ids. If two children
        // share an Id, the first one found is returned.
        return _caveElements.FirstOrDefault(e => e.Id == id);
    }
}
