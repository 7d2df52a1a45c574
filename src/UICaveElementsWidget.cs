/*
 * Scrolls through a fixed array of cave element cards with UIElementsScrolling, leaving only the
 * current card active. Buttons, throttled by ClickInterval, and swipes step forward or back. Steps
 * stop at either end and while the current card's unlock effect is playing. Each card's
 * OnElementUnlocked is relayed through OnItemsUnlocked, and the label shows the current card's
 * localized name in upper case.
 */
using System;
using System.Linq;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

public class UICaveElementsWidget : View<App>
{
	/// <summary>
	/// The empty default handler means Invoke never meets a null delegate.
	/// </summary>
	public event Action<UICaveSelectElement> OnItemsUnlocked = a => { };
	public UIElementsScrolling Scrolling;

	public Text ElementsText;

	public UICaveSelectElement[] Elements;

	[Header("Параметры пролистывания")]
	public float ClickInterval;
	private float _prevClickTime;

	private UIElement _uiElement;

	public UIElement UIElementCached
	{
		get
		{
			if (_uiElement == null)
			{
				_uiElement = GetComponent<UIElement>();
			}
			return _uiElement;
		}
	}

	public void OnFingerSwipeHandler(Lean.Touch.LeanFinger obj)
	{
		if (obj.SwipeDelta.x <= 0)
		{
			SetNextElement();
		}
		else
		{
			SetPrevElement();
		}
	}

	public void OnNextBtnHandler()
	{
		// Next and previous share one timestamp. With ClickInterval 0.3 and a click at 10.0, any
		// click before 10.3 is dropped.
		if (Time.time < _prevClickTime + ClickInterval)
		{
			return;
		}
		_prevClickTime = Time.time;
		SetNextElement();
	}

	private void SetNextElement()
	{
		// Stops at the last index, and while the current card's unlock effect is active.
		if (Scrolling.CurrentIndex == Scrolling.ScrollingElements.Count() - 1 || CurrentElement.IsEffectActive)
		{
			return;
		}
		// The target card is activated before the scroll so it is visible during the animation.
		// The callback then hides all the others.
		Scrolling.NextElement.gameObject.SetActive(true);
		Scrolling.SetNextElement(() => this.HideWithoutCurrent());
		ElementsText.text = ElementString;
	}

	public void OnPrevBtnHandler()
	{
		if (Time.time < _prevClickTime + ClickInterval)
		{
			return;
		}
		_prevClickTime = Time.time;
		SetPrevElement();
	}

	private void SetPrevElement()
	{
		if (Scrolling.CurrentIndex == 0 || CurrentElement.IsEffectActive)
		{
			return;
		}
		Scrolling.PreviousElement.gameObject.SetActive(true);
		Scrolling.SetPrevElement(() => this.HideWithoutCurrent());
		ElementsText.text = ElementString;
	}

	private void OnEnable()
	{
		foreach (var element in Elements)
		{
			element.OnElementUnlocked += OnElementUnlockedHandler;
		}
	}

	private void OnDisable()
	{
		foreach (var element in Elements)
		{
			element.OnElementUnlocked -= OnElementUnlockedHandler;
		}
	}

	private void HideWithoutCurrent()
	{
		foreach (var element in Elements)
		{
			element.gameObject.SetActive(element == CurrentElement);
		}
	}

	/// <summary>
	/// Elements must match Scrolling's elements in order and count, because it is indexed by
	/// Scrolling's position.
	/// </summary>
	public UICaveSelectElement CurrentElement => Elements[Scrolling.CurrentIndex];

	/// <summary>
	/// The localization key is built from the element code.
	/// </summary>
	private string ElementString => I2.Loc.ScriptLocalization.Get($"Game/Cave/Elements/{CurrentElement.ElementCode}").ToUpper();

	public void OnElementUnlockedHandler(UICaveSelectElement element)
	{
		OnItemsUnlocked.Invoke(element);
	}

	public void Initialize()
	{
		foreach (var element in Elements)
		{
			element.Initialize();
		}
		// Resets to the first card. InitializeWithoutSwitch refreshes the cards but keeps the
		// current position.
		Scrolling.SetElementWithoutAnimation(0);
		HideWithoutCurrent();
		ElementsText.text = ElementString;
	}

	public void InitializeWithoutSwitch()
	{
		foreach (var element in Elements)
		{
			element.Initialize();
		}
	}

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
		// Only the particle objects are deactivated. The cards themselves stay as they are.
		Elements.ToList().ForEach(e => e.UnlockEffect.gameObject.SetActive(false));
	}
}
