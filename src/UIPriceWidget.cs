/*
 * Shows a cost split into red, blue and green crystals and coins. Each currency has a slot whose
 * first child Text is found in Awake. Initialize writes the amounts and hides every slot whose
 * amount is zero. SetVisible fades the whole widget through a CanvasGroup that is added on first
 * use.
 */
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

/// <summary>
/// Отображает набор цен.
/// </summary>
public class UIPriceWidget : View<App>
{
    #region rect transform asset slots
    public RectTransform RedCrystallsWidget;
	public RectTransform BlueCrystallsWidget;
    public RectTransform GreenCrystallsWidget;
	public RectTransform CoinsWidget;
	#endregion rect transform asset slots


	#region private ui elements
	Text _redCrystallsText;
	Text _blueCrystallsText;
    Text _greenCrystallsText;
    Text _coinsText;
	#endregion private ui elements


	CanvasGroup _cachedCanvasGroup;

	public override void Awake ()
	{
		base.Awake ();
		// Takes the first Text found under each slot, so a slot must contain at least one Text or
		// Initialize throws.
		_redCrystallsText = RedCrystallsWidget.GetComponentInChildren<Text>();
		_blueCrystallsText = BlueCrystallsWidget.GetComponentInChildren<Text>();
        _greenCrystallsText = GreenCrystallsWidget.GetComponentInChildren<Text>();
        _coinsText = CoinsWidget.GetComponentInChildren<Text>();
	}
	
	public virtual void Initialize (CostParameters cost)
	{
		_redCrystallsText.text = cost.RedCrystals.ToString();
        _blueCrystallsText.text = cost.BlueCrystals.ToString();
        _greenCrystallsText.text = cost.GreenCrystals.ToString();
        _coinsText.text = cost.Coins.ToString();

		// Only zero hides a slot; negative amounts are still shown.
		RedCrystallsWidget.gameObject.SetActive(cost.RedCrystals != 0);
        BlueCrystallsWidget.gameObject.SetActive(cost.BlueCrystals != 0);
        GreenCrystallsWidget.gameObject.SetActive(cost.GreenCrystals != 0);
        CoinsWidget.gameObject.SetActive(cost.Coins != 0);
	}

	public void SetVisible (bool visible)
	{
		// Only alpha changes, so a hidden widget still takes up layout space.
		cachedCanvasGroup.alpha = visible ? 1f : 0f;
	}
	
	CanvasGroup cachedCanvasGroup
	{
		get
		{
			if (_cachedCanvasGroup == null)
			{
                // Adds a CanvasGroup if the object has none, then keeps it.
                _cachedCanvasGroup = gameObject.AddMissingComponent<CanvasGroup>();
			}
			return _cachedCanvasGroup;
		}
	}
}
