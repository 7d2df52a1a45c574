/*
 * Lays out one CoversSelectionElement per cover and tracks the selected one through a
 * UILayoutSwitcher, which is added to this object if missing. After initialization it jumps to the
 * model's current cover. UpdateElements keeps exactly one element marked selected with its buttons
 * shown.
 */
using System.Linq;
using UnityEngine;

public class CoversSelectionGrid : AbstractGrid<CoverScelectionViewModel>
    {
        public CoversSelectionElement Prefab;
        private CoversSelectionElement _selectedElement;

        private UILayoutSwitcher _layoutSwitcher;

        public CoversSelectionElement CurrentElement => _selectedElement;

        public override AbstractGridElement<CoverScelectionViewModel> GetPrefab()
        {
            return Prefab;
        }

        public override void Initialize(System.Collections.Generic.IEnumerable<CoverScelectionViewModel> dataList)
        {
            base.Initialize(dataList);
            layoutSwitcher.UpdateElements();
            // MoveToSelected is invoked by name 0.1 seconds later, not synchronously.
            Invoke("MoveToSelected", 0.1f);
        }

        private void MoveToSelected()
        {
	        ItemCoverResource currentCoverResource = app.model.Game.Covers.CurrentCover.Resource;
			// Finds the element whose identifier matches the current cover and selects it without
			// animation.
			int index = GetElements(false).IndexOf(delegate(AbstractGridElement<CoverScelectionViewModel> e)
			{
				return e.GetData().Resource.GetIdentifier() == currentCoverResource.GetIdentifier();
			});
			layoutSwitcher.Select(index, false);
			UpdateElements();
        }

        public override void UpdateElements()
        {
            base.UpdateElements();

            var element = GetElement(layoutSwitcher.currentElementIndex) as CoversSelectionElement;
            // Returns early when the selection is unchanged, so buttons are not hidden and reshown
            // needlessly.
            if (element == _selectedElement)
            {
                return;
            }
            _selectedElement = element;
            // Clears the flag and buttons on every element, including the new one, before
            // re-marking only the new one.
            foreach (var e in GetElements(false).Cast<CoversSelectionElement>())
            {
                e.HideButtons();
                e.IsSelected = false;
            }
            element.ShowButtons();
            element.IsSelected = true;
        }

        private UILayoutSwitcher layoutSwitcher
        {
            get
            {
                if (_layoutSwitcher == null)
                {
                    _layoutSwitcher = gameObject.AddMissingComponent<UILayoutSwitcher>();
                }
                return _layoutSwitcher;
            }
        }
    }
