/*
 * Forwards billing product requests, purchases of a Voxel Busters billing product and purchase
 * restores to the platform purchases model.
 */
using UnityEngine;

public class PurchasesController : thelab.mvc.Controller<App>
{

    private PurchasesModel _model { get { return app.model.Platform.Purchases; } }

    #region Game API

    public void RequestBillingProducts()
    {
        _model.RequestBillingProducts();
    }

    public void BuyItem(VoxelBusters.NativePlugins.BillingProduct _product)
    {
        _model.BuyItem(_product);
    }

    public void RestorePurchases()
    {
        _model.RestorePurchases();
    }

    #endregion
}
