/*
 * Grid of skin elements that keeps the buttons visible on one element only, the one at the layout
 * switcher's current index. After Initialize it waits 0.1 s, then scrolls to the skin the selected
 * dragon wears, matching elements by identifier. UpdateElements hides and reshows buttons only
 * when the centred element changes.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

  public class SkinsSelectionGrid : AbstractGrid<SkinSelectionViewModel>
  {
    public SkinsSelectionElement Prefab;

    private SkinsSelectionElement _selectedElement;
    private UILayoutSwitcher _layoutSwitcher;

    public SkinsSelectionElement CurrentElement
    {
      get { return _selectedElement; }
    }

    public override AbstractGridElement<SkinSelectionViewModel> GetPrefab()
    {
      return Prefab;
    }

    public override void Initialize(IEnumerable<SkinSelectionViewModel> dataList)
    {
      base.Initialize(dataList);
      layoutSwitcher.UpdateElements();
      // Invoked by method name, so renaming MoveToSelected breaks this call.
      Invoke("MoveToSelected", .1f);
    }

    private void MoveToSelected()
    {
      var currentSkinResource = app.model.Game.Dragons.SelectedDragon.Resource.GetSkins()
        .FirstOrDefault(s => s == app.model.Game.Dragons.SelectedDragon.SkinResource);
      var index = GetElements().IndexOf(e => e.GetData().Resource.GetIdentifier() == currentSkinResource.GetIdentifier());
      layoutSwitcher.Select(index, false);
      UpdateElements();
    }

    public override void UpdateElements()
    {
      base.UpdateElements();
      var current = GetElement(layoutSwitcher.currentElementIndex) as SkinsSelectionElement;
      // An unchanged selection skips the button refresh; _selectedElement starts null, so the
      // first call always performs it.
      if (current == _selectedElement)
        return;
      _selectedElement = current;
      foreach (var element in GetElements().Cast<SkinsSelectionElement>())
      {
        element.HideButtons();
      }
      _selectedElement.ShowButtons();
    }


    private UILayoutSwitcher layoutSwitcher
    {
      get
      {
        if (_layoutSwitcher == null)
        {
          // The switcher is added to this GameObject on first access and then cached.
          _layoutSwitcher = gameObject.AddMissingComponent<UILayoutSwitcher>();
        }
        return _layoutSwitcher;
      }
    }
  }
