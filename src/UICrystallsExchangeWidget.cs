/*
 * Exchange tab that trades coins for crystals. Awake collects the child elements, labels each with
 * the per-crystal coin price from configuration, and recomputes TotalCoins whenever any count
 * changes. Buy checks that the coins can be paid and that something is selected, then grants each
 * chosen crystal type, logs one analytics event per type, spends the total and resets every
 * element.
 */
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

public class UICrystallsExchangeWidget : UIShopWidget 
{
	public Text TotalCoinsLabel;
    public UIWidget Widget;

    private List<UICrystallsExchangeElement> _elements = new List<UICrystallsExchangeElement>();

    int crystalPrice
    {
        // Read from configuration on every access, not cached.
        get { return app.model.Data.Configuration.NewConfig.General.Shop.CoinsToCrystalsExchangeCount; }
    }

	/// <summary>
	/// Starts at -1 so the first total, even 0, writes the label.
	/// </summary>
	private int _totalCoins = -1;
	public int TotalCoins
	{
		get { return _totalCoins; }
		private set
		{
			value = Mathf.Max(value, 0);
			if (_totalCoins == value)
			{
				return;
			}

			_totalCoins = value;
			TotalCoinsLabel.text = _totalCoins.ToString();
		}
	}

	public override void Awake ()
	{
        base.Awake();
        _elements = GetComponentsInChildren<UICrystallsExchangeElement>().ToList();
	    foreach (var element in _elements)
	    {
            element.OnCrystalsCountChanged += UpdateTotalCoins;
	        element.CoinsExchangeCountLabel.text = crystalPrice.ToString();
	    }
	}

    private void UpdateTotalCoins()
    {
        // Example: a price of 50 with counts of 2 and 1 gives (2 + 1) × 50 = 150.
        TotalCoins = _elements.Sum(e => e.CrystalsCount)*crystalPrice;
    }

	public void Buy()
	{
		if (!app.model.Data.Currency.CanPay(TotalCoins))
		{
			return;
		}

		// Если нет ни одного кристалла - не нужно ничего делать
        if (_elements.All(e => e.CrystalsCount <= 0))
		{
			return;
		}

        // выбираем кристаллы, если их количество > 0, полюбому будет
        foreach (var element in _elements.Where(e => e.CrystalsCount > 0))
		{
			app.controller.Data.Currency.AddCrystals(element.CrystalType, element.CrystalsCount);

            // Analytics
            app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.shop_crystals_exchange.ToString(),
                new Dictionary<string, object>()
                {
                    {AnalyticsModel.Parameters.type.ToString(), element.CrystalType.ToString()},
                    {AnalyticsModel.Parameters.count.ToString(), element.CrystalsCount},
                });
		}
		// Coins are spent once, as a single total, after all crystals have been added.
		app.controller.Data.Currency.SpendCoins(TotalCoins);

        // Reset
        foreach (var element in _elements)
        {
            // Each Reset raises the element's change event, so TotalCoins falls back to 0 along
            // with the counts.
            element.Reset();
        }
	}

    public override string Name
    {
        get { return I2.Loc.ScriptLocalization.Get("Game/Terms/Crystals").ToUpper(); }
    }

    public override void Initialize()
    {
    }

    public override void SetVisible(bool visible)
	{
		foreach (UICrystallsExchangeElement element in _elements)
		{
			element.SetVisible(visible);
		}

		if (visible)
		{
			Widget.ShowWidget();
		}
		else
		{
			Widget.HideWidget();
		}
	}
}
