/*
 * Shows a scrolling gallery with one reward place per item category and a localized header for the
 * category in view. Initialize gives each place its ItemType and fills it with that type's items.
 * It then sorts the scroll, jumps to the first element and sets the header. Next and previous
 * navigation sets _isScrollLocked, so taps are ignored until the scroll's completion callback
 * clears it. ElementsScrolling is cast to UIGalleryElementsScrolling to read the current type and
 * to sort.
 */
using DoozyUI;
using I2.Loc;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIElement))]
public class GalleryMenuPanel : PanelView {

	#region Serialized Fields

	public Text ElementsHeader;

	public UIElementsScrolling ElementsScrolling;

	[Header ("RewardPlace с соответствующими айтемами;")]
	public UIRewardPlace Alphabet;

	public UIRewardPlace DigitsAndMaths;

	public UIRewardPlace FruitsAndVegs;

	public UIRewardPlace Candies;

	public UIRewardPlace Flowers;

	public UIRewardPlace Cars;

	#endregion

	bool _isScrollLocked;

	public UIRewardPlace[] RewardPlaces {
		// A new array is built on each read, in a fixed order, and Initialize loops over it.
		get { return new UIRewardPlace[] { Alphabet, DigitsAndMaths, FruitsAndVegs, Candies, Flowers, Cars }; }
	}

	#region Handlers

	public void OnNextPanel () {
		// Taps are ignored while a scroll is in progress, and the callback passed below unlocks
		// them.
		if (_isScrollLocked) {
			return;
		}
		
		_isScrollLocked = true;
		ElementsScrolling.SetNextElement (() => _isScrollLocked = false);
		// The header is set as soon as the scroll starts, not inside the completion callback.
		ElementsHeader.text = HeaderByPanelType ((ElementsScrolling as UIGalleryElementsScrolling).GetItemType ());
	}

	public void OnPrevPanel () {
		if (_isScrollLocked) {
			return;
		}

		_isScrollLocked = true;
		ElementsScrolling.SetPrevElement (() => _isScrollLocked = false);
		ElementsHeader.text = HeaderByPanelType ((ElementsScrolling as UIGalleryElementsScrolling).GetItemType ());
	}

	public void OnBackBtnHandler () {
		MainMenuPanel panel = app.view.Panels.GetPanel<MainMenuPanel> ();
		panel.SetMoveAnimation (PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
		SetMoveAnimation (PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);
		app.controller.Panels.MoveOnToPanel (panel);
	}

    /// <summary>
    /// ItemType.Animals is the type that Initialize gives the DigitsAndMaths place, so that place's
    /// header uses the Digits key. Any unmapped type gives an empty header.
    /// </summary>
    public string HeaderByPanelType(ItemType type) {
        switch (type)
        {
            case ItemType.Animals:
                return ScriptLocalization.Get("Game/Objects types/Digits").ToUpper();
            case ItemType.Alphabet:
                return ScriptLocalization.Get("Game/Objects types/Alphabet").ToUpper();
            case ItemType.Fruits:
                return ScriptLocalization.Get("Game/Objects types/Fruits").ToUpper();
            case ItemType.Sweets:
                return ScriptLocalization.Get("Game/Objects types/Candies").ToUpper();
            case ItemType.Flowers:
                return ScriptLocalization.Get("Game/Objects types/Flowers").ToUpper();
            case ItemType.Cars:
                return ScriptLocalization.Get("Game/Objects types/Cars").ToUpper();
            default:
                return string.Empty;
        }
    }

	#endregion

	#region Other
	
	/// <summary>
	/// Item types must be assigned before the cards, sorting and header lookup, which depend on them.
	/// </summary>
	public override void Initialize () {
		Alphabet.ItemType = ItemType.Alphabet;
		DigitsAndMaths.ItemType = ItemType.Animals;
		FruitsAndVegs.ItemType = ItemType.Fruits;
		Candies.ItemType = ItemType.Sweets;
		Flowers.ItemType = ItemType.Flowers;
		Cars.ItemType = ItemType.Cars;
		foreach (var place in RewardPlaces) {
			place.InstantiateCardPrefabs (app.model.Game.ItemsModelByType (place.ItemType).GetItems ());
		}
		(ElementsScrolling as UIGalleryElementsScrolling).SortByUnlockData ();
		// After sorting, the view jumps to the first element with an empty callback.
		ElementsScrolling.SwitchToElement (0, () => { }, false);
		ElementsHeader.text = HeaderByPanelType ((ElementsScrolling as UIGalleryElementsScrolling).GetItemType ());
		
	}
	
	#endregion
}
