/*
 * Holds the player's coin balance and three crystal balances, changes them, and turns them into a
 * CurrencyData snapshot for saving. Each add or spend method changes one balance, raises the
 * matching event and calls CallOnUpdate; the spend methods also log an analytics event. The
 * CostParameters overloads pass each component to the single-currency methods. CanPay only reports
 * whether the balances cover an amount, and the spend methods do not call it. Initialize loads
 * saved or default values without raising any event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CurrencyDataModel : AbstractSavableDataModel<CurrencyData> {

	/// <summary>
	/// Each event starts with an empty handler, so invoking it needs no null check even when
	/// nothing has subscribed.
	/// </summary>
	public event Action<int> OnCoinsSpend = a=>{};
	public event Action<int> OnCoinsAdded = a=>{};
	public event Action<CrystalTypes,int> OnCrystalsSpend = (a,b)=>{};
	public event Action<CrystalTypes,int> OnCrystalsAdded = (a,b)=>{};

    [SerializeField] private int _coins;
    [SerializeField] private int _redCristals;
    [SerializeField] private int _blueCristals;
    [SerializeField] private int _greenCristals;

    public int GetCoins() {
        return _coins;
    }

    /// <summary>
    /// Zero or negative amounts return early, so no event fires and no update is triggered.
    /// </summary>
    public void AddCoins(int value) {
        if(value <= 0)
            return;

        _coins += value;
		OnCoinsAdded (value);
        CallOnUpdate();
    }

    /// <summary>
    /// Any type other than Red, Blue or Green reads as 0.
    /// </summary>
    public int GetCristals(CrystalTypes crystalType) {
        switch (crystalType) {
            case CrystalTypes.Red:
                return _redCristals;
            case CrystalTypes.Blue:
                return _blueCristals;
            case CrystalTypes.Green:
                return _greenCristals;
        }
        return 0;
    }

    public void AddCristals(CrystalTypes crystalType, int value) {
        if(value <= 0)
            return;

        switch (crystalType) {
            case CrystalTypes.Red:
                _redCristals += value;
                break;
            case CrystalTypes.Blue:
                _blueCristals += value;
                break;
            case CrystalTypes.Green:
                _greenCristals += value;
                break;
            // Unknown crystal types return before the event and CallOnUpdate, so they trigger no
            // update.
            default: return;
        }
		OnCrystalsAdded (crystalType,value);
        CallOnUpdate();
    }

    /// <summary>
    /// Each component goes through its own add call, so zero or negative parts are skipped. Every
    /// positive part raises its own event and its own CallOnUpdate, up to four in one call.
    /// </summary>
    public void AddCurrency(CostParameters currency) {
        AddCristals(CrystalTypes.Red, currency.RedCrystals);
        AddCristals(CrystalTypes.Blue, currency.BlueCrystals);
        AddCristals(CrystalTypes.Green, currency.GreenCrystals);
        AddCoins(currency.Coins);
    }

    /// <summary>
    /// There is no balance comparison here, and negative or zero values are applied as given;
    /// CanPay is the separate check.
    /// </summary>
    public void SpendCrystals(CrystalTypes crystalType, int value) {
        switch (crystalType) {
            case CrystalTypes.Red:
                _redCristals -= value;
                break;
            case CrystalTypes.Blue:
                _blueCristals -= value;
                break;
            case CrystalTypes.Green:
                _greenCristals -= value;
                break;
            default:
                return;
        }

	    // The analytics entry carries the crystal type name and the amount spent.
	    app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.crystals_spent.ToString(),new Dictionary<string,object>{
		    {AnalyticsModel.Parameters.type.ToString(),crystalType.ToString()},
			{AnalyticsModel.Parameters.count.ToString(),value}
	    });
	    OnCrystalsSpend (crystalType,value);
        CallOnUpdate();
    }

    /// <summary>
    /// Like SpendCrystals, this subtracts without its own balance check, and it notifies listeners
    /// before logging.
    /// </summary>
    public void SpendCoins(int value) {
        _coins -= value;
	    OnCoinsSpend (value);
	    app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.coins_spent.ToString(),AnalyticsModel.Parameters.count.ToString(),value);
        CallOnUpdate();
    }

    public bool CanPay(int coins) {
        return _coins >= coins;
    }

    public bool CanPay(CrystalTypes crystalType, int count) {
        return GetCristals(crystalType) >= count;
    }

    /// <summary>
    /// Zero components are skipped, so they raise no event and log no analytics entry. Crystals are
    /// spent red, blue, then green, and coins come last.
    /// </summary>
    public void SpendCost(CostParameters cost) {
        if (cost.RedCrystals != 0)
            SpendCrystals(CrystalTypes.Red, cost.RedCrystals);

        if (cost.BlueCrystals != 0)
            SpendCrystals(CrystalTypes.Blue, cost.BlueCrystals);

        if (cost.GreenCrystals != 0)
            SpendCrystals(CrystalTypes.Green, cost.GreenCrystals);

        if (cost.Coins != 0)
            SpendCoins(cost.Coins);
    }

    /// <summary>
    /// Every component must be covered. For example, with 3 red crystals and 40 coins, a cost of 2
    /// red and 50 coins fails on coins. A zero component passes whenever that balance is not
    /// negative.
    /// </summary>
    public bool CanPay(CostParameters cost) {
        return CanPay(CrystalTypes.Red, cost.RedCrystals)
               && CanPay(CrystalTypes.Blue, cost.BlueCrystals)
               && CanPay(CrystalTypes.Green, cost.GreenCrystals)
               && CanPay(cost.Coins);
    }


    public override string Key {
        get { return DataModel.CURRENCY; }
    }

    /// <summary>
    /// Builds a new object from the current fields, so later balance changes do not alter a
    /// snapshot already taken.
    /// </summary>
    public override CurrencyData GetData() {
        return new CurrencyData(_coins, _redCristals, _blueCristals, _greenCristals);
    }

    public override CurrencyData GetDefaultData() {
        // Starting balances come from the general configuration.
        CostParameters cost = app.model.Data.Configuration.General.GetDefaultResources();
        return new CurrencyData(cost.Coins, cost.RedCrystals, cost.BlueCrystals, cost.GreenCrystals);
    }

    /// <summary>
    /// Overwrites all four balances without raising events or calling CallOnUpdate.
    /// </summary>
    public override void Initialize(CurrencyData data) {
        _coins = data.Coins;
        _redCristals = data.RedCristals;
        _blueCristals = data.BlueCristals;
        _greenCristals = data.GreenCristals;
    }
}

[Serializable]
public class CurrencyData : Data {
    public int Coins;
    public int RedCristals;
    public int BlueCristals;
    public int GreenCristals;

    /// <summary>
    /// Parameter order is coins first, then red, blue and green, which differs from CostParameters.
    /// </summary>
    public CurrencyData(int coins, int redCristals, int blueCristals, int greenCristals) {
        Coins = coins;
        RedCristals = redCristals;
        BlueCristals = blueCristals;
        GreenCristals = greenCristals;
    }
}

[Serializable]
public class CostParameters {
    public int RedCrystals;
    public int BlueCrystals;
    public int GreenCrystals;
    public int Coins;

    /// <summary>
    /// Takes the crystals first and coins last, the reverse of the CurrencyData constructor.
    /// </summary>
    public CostParameters(int redCrystals, int blueCrystals, int greenCrystals, int coins) {
        RedCrystals = redCrystals;
        BlueCrystals = blueCrystals;
        GreenCrystals = greenCrystals;
        Coins = coins;
    }

    /// <summary>
    /// True only when all four amounts are zero; GameProgressDataModel uses this to treat an object
    /// type with no unlock cost as unlocked.
    /// </summary>
    public bool isEmpty {
        get { return RedCrystals == 0 && BlueCrystals == 0 && GreenCrystals == 0 && Coins == 0; }
    }
}
