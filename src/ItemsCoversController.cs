/// <summary>
/// Buying and selecting covers go to the saved ItemsCoversDataModel; the cover's price is spent
/// here, and a cover the player cannot pay for stays locked.
/// </summary>
public class ItemsCoversController : thelab.mvc.Controller<App>
{
    private ItemsCoversDataModel _model { get { return app.model.Data.Covers; } }

    #region Game API

    public void BuyCover(string id)
    {
        var cost = app.model.Game.Covers.GetById(id).GetCost();
        if (!app.model.Data.Currency.CanPay(cost))
            return;

        // Spent first, so the listeners of OnCoverBought already see the new balance.
        app.model.Data.Currency.SpendCost(cost);
        _model.BuyCover(id);
    }

    public void SelectCover(string id)
    {
        _model.SelectCover(id);
    }

    #endregion
}
