/// <summary>
/// Dragon and skin ownership calls go to the saved DragonsDataModel. Buying is skipped when the
/// player cannot pay, so a failed buy leaves the dragon or skin locked.
/// </summary>
public class DragonsController : thelab.mvc.Controller<App>
{
    private DragonsDataModel _model { get { return app.model.Data.Dragons; } }

    #region Game API

    public void BuyDragon(string dragonId)
    {
        if (!app.model.Data.Currency.CanPay(app.model.Game.Dragons.GetById(dragonId).GetCost()))
            return;

        _model.BuyDragon(dragonId);
    }

    public void SelectDragon(string dragonId)
    {
        _model.SelectDragon(dragonId);
    }

    /// <summary>
    /// The price comes from the configuration by dragon type and skin number. It is spent first, so
    /// the listeners of OnSkinBought already see the new balance.
    /// </summary>
    public void BuySkin(string dragonId, string skinId)
    {
        var dragon = app.model.Game.Dragons.GetById(dragonId);
        var cost = app.model.Data.Configuration.Dragons.GetSkinCost(dragon.GetDragonType(), dragon.GetSkinResource(skinId).GetNumber());

        if (!app.model.Data.Currency.CanPay(cost))
            return;

        app.model.Data.Currency.SpendCost(cost);
        _model.UnlockDragonSkin(dragonId, skinId);
    }

    public void UnlockSkin(string dragonId, string skinId)
    {
        _model.UnlockDragonSkin(dragonId, skinId);
    }

    public void SelectSkin(string dragonId, string skinId)
    {
        _model.SelectSkin(dragonId, skinId);
    }

    #endregion
}
