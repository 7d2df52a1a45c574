/*
 * Builds a gallery of reward places, one per item category, and lets the player page through them.
 * Initialize tags each place with an item type, fills it with cards from that type's items model,
 * sorts the scroller and updates headers and gifts for the current element. OnNextPanel and
 * OnPrevPanel move the scroller and share one click throttle and one scroll lock. The headers and
 * gifts are refreshed only when the scroller is a UIGalleryElementsScrolling.
 */
using System.Collections;
using thelab.mvc;
using UnityEngine;

public class CaveGalleryPanel : View<App> {

	public UIElementsScrolling ElementsScrolling;
	public GalleryGiftsController Gifts;

	[Header("RewardPlace с соответствующими айтемами;")]
	public UIRewardPlace Alphabet;
	public UIRewardPlace DigitsAndMaths;
	public UIRewardPlace FruitsAndVegs;
	public UIRewardPlace Candies;
	public UIRewardPlace Flowers;
	public UIRewardPlace Cars;

	/// <summary>
	/// Builds a new array on every read, always in this order. HideTextWithout walks it.
	/// </summary>
	public UIRewardPlace[] RewardPlaces =>
		new UIRewardPlace[] {
			Alphabet,
			DigitsAndMaths,
			FruitsAndVegs,
			Candies,
			Flowers,
			Cars
		};

	/// <summary>
	/// Minimum seconds between accepted page clicks, shared by both directions.
	/// </summary>
	public float ClickInterval;
	
	/// <summary>
	/// Set when a scroll starts and cleared only by the scroller's completion callback, so a second
	/// scroll cannot start mid-animation.
	/// </summary>
	private bool _isScrollLocked;
	private float _prevClickTime;
	
	void Start () {
		Initialize ();
	}

	public void OnNextPanel()
	{
		// The button sound plays before the throttle check, so throttled clicks still click.
		app.controller.Sounds.PlaySoundAndForget("UI", "UI-Button");
		// With ClickInterval 0.5 and the last accepted click at 10.0, a click at 10.3 is dropped
		// and one at 10.6 goes through.
		if (Time.time < _prevClickTime + ClickInterval) return;
		_prevClickTime = Time.time;

		// The click time is already stored, so a click refused here still restarts the throttle
		// window.
		if (_isScrollLocked) return;
		_isScrollLocked = true;
		ElementsScrolling.SetNextElement(() =>
		{
			_isScrollLocked = false;
		});

		var galleryElementsScrolling = ElementsScrolling as UIGalleryElementsScrolling;
		if (!galleryElementsScrolling) return;

		// Runs right after the scroll starts, not in its completion callback.
		ReinitializeElement(galleryElementsScrolling.GetItemType());
	}

	public void OnPrevPanel()
	{
		app.controller.Sounds.PlaySoundAndForget("UI", "UI-Button");
		if (Time.time < _prevClickTime + ClickInterval) return;
		_prevClickTime = Time.time;

		if (_isScrollLocked) return;
		_isScrollLocked = true;
		ElementsScrolling.SetPrevElement(() =>
		{
			_isScrollLocked = false;
		});

		var galleryElementsScrolling = ElementsScrolling as UIGalleryElementsScrolling;
		if (!galleryElementsScrolling) return;

		ReinitializeElement(galleryElementsScrolling.GetItemType());
	}

	public void Initialize () {
		Alphabet.ItemType = ItemType.Alphabet;
		DigitsAndMaths.ItemType = ItemType.Animals;
		FruitsAndVegs.ItemType = ItemType.Fruits;
		Candies.ItemType = ItemType.Sweets;
		Flowers.ItemType = ItemType.Flowers;
		Cars.ItemType = ItemType.Cars;
		
		// The card sets come from the type assigned to each place just above. Keep the two blocks
		// matched.
		Alphabet.InstantiateCardPrefabs(app.model.Game.ItemsModelByType(ItemType.Alphabet).GetItems());
		DigitsAndMaths.InstantiateCardPrefabs(app.model.Game.ItemsModelByType(ItemType.Animals).GetItems());
		FruitsAndVegs.InstantiateCardPrefabs(app.model.Game.ItemsModelByType(ItemType.Fruits).GetItems());
		Candies.InstantiateCardPrefabs(app.model.Game.ItemsModelByType(ItemType.Sweets).GetItems());
		Flowers.InstantiateCardPrefabs(app.model.Game.ItemsModelByType(ItemType.Flowers).GetItems());
		Cars.InstantiateCardPrefabs(app.model.Game.ItemsModelByType(ItemType.Cars).GetItems());

		var galleryElementsScrolling = ElementsScrolling as UIGalleryElementsScrolling;
		// The Unity object check fails for a null or destroyed reference. Cards are already
		// created, but sorting, the first-element switch and the header refresh are skipped.
		if (!galleryElementsScrolling) return;
		galleryElementsScrolling.SortByUnlockData();
		
		StartCoroutine(SwitchWithNextFrame());

		// Runs in this frame, before the coroutine below has switched to element 0.
		ReinitializeElement(galleryElementsScrolling.GetItemType());
	}
	
	private void ReinitializeElement(ItemType type)
	{
		HideTextWithout(type);
		// Tells the gifts controller the new type and whether all of its objects are unlocked.
		Gifts.OnItemTypeChanged(type, app.model.Data.Gallery.IsObjectsFullUnlocked(type));
	}

	private IEnumerator SwitchWithNextFrame()
	{
		// Waits until the frame has finished. The switch and DisableLayout happen only after the
		// new cards have existed for one frame.
		yield return new WaitForEndOfFrame();
		ElementsScrolling.SwitchToElement(0, () => { });
		var galleryScrolling = ElementsScrolling as UIGalleryElementsScrolling;
		if (galleryScrolling) galleryScrolling.DisableLayout();
	}

	public void HideTextWithout (ItemType type) {
		foreach (var rewardPlace in RewardPlaces) {
			// Every place whose type matches shows its header. All other places hide theirs.
			if (rewardPlace.ItemType == type) {
				rewardPlace.ShowHeader ();
			} else {
				rewardPlace.HideHeader ();
			}
		}
	}
}
