/// <summary>
/// Coins and crystals changes are forwarded to CurrencyDataModel.
/// </summary>
public class CurrencyController : thelab.mvc.Controller<App>
{
    /// <summary>
    /// Read through app on each use rather than cached.
    /// </summary>
    private CurrencyDataModel _model { get { return app.model.Data.Currency; } }

    #region Game API

    /// <summary>
    /// Amounts are passed to the model unchanged.
    /// </summary>
    public void AddCoins(int value)
    {
        _model.AddCoins(value);
    }

    public void SpendCoins(int value)
    {
        _model.SpendCoins(value);
    }

    public void AddCrystals(CrystalTypes crystalType, int value)
    {
        _model.AddCristals(crystalType, value);
    }

    public void SpendCrystals(CrystalTypes crystalType, int value)
    {
        _model.SpendCrystals(crystalType, value);
    }

    /// <summary>
    /// CaveController charges an element's configured cost through this method once it has checked
    /// the element is still locked.
    /// </summary>
    public void SpendCost(CostParameters cost)
    {
        _model.SpendCost(cost);
    }

    #endregion
}
