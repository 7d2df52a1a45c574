using System;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// In-app purchases through Voxel Busters' billing: coin packs, whose coins come from the shop cells
/// of the configuration, and the purchase that disables ads.
/// </summary>
public class PurchasesModel : Model<App>
{
    [Serializable]
    public class CoinsProduct
    {
        public string ProductId;
        public GeneralConfigModel.ShopCell Cell;
    }

    public event Action<BillingTransaction> OnBilligTransaction = a => { };
    public event Action<BillingProduct[]> OnFinishRequestForBillingProducts = a => { };

    [SerializeField]
    private List<CoinsProduct> _coinsProducts = new List<CoinsProduct>();

    [SerializeField]
    private string _disableAdsProductId;

    private BillingProduct[] _products = new BillingProduct[0];

    public override void Awake()
    {
        base.Awake();

        Billing.DidFinishRequestForBillingProductsEvent += OnRequestForBillingProductsFinished;
        Billing.DidFinishProductPurchaseEvent += OnTransactionFinished;
        Billing.DidFinishRestoringPurchasesEvent += OnRestoringPurchasesFinished;
    }

    /// <summary>
    /// The billing events are static, so they are left here or a destroyed model would keep
    /// handling them.
    /// </summary>
    private void OnDestroy()
    {
        Billing.DidFinishRequestForBillingProductsEvent -= OnRequestForBillingProductsFinished;
        Billing.DidFinishProductPurchaseEvent -= OnTransactionFinished;
        Billing.DidFinishRestoringPurchasesEvent -= OnRestoringPurchasesFinished;
    }

    /// <summary>
    /// Asks the store about every product the game sells; the answer comes through
    /// OnFinishRequestForBillingProducts.
    /// </summary>
    public void RequestBillingProducts()
    {
        var ids = _coinsProducts.Select(p => p.ProductId).Concat(new[] { _disableAdsProductId });
        NPBinding.Billing.RequestForBillingProducts(ids.Select(id => new BillingProduct {
            ProductIdentifier = id,
            IsConsumable = id != _disableAdsProductId
        }).ToArray());
    }

    /// <summary>
    /// Null until the store has answered RequestBillingProducts with this product.
    /// </summary>
    public BillingProduct GetProductById(string productId)
    {
        return _products.FirstOrDefault(p => p.ProductIdentifier == productId);
    }

    /// <summary>
    /// A product that is no coin pack gives 0 coins.
    /// </summary>
    public int GetProductCoinsCount(string productId)
    {
        var product = _coinsProducts.FirstOrDefault(p => p.ProductId == productId);
        return product == null ? 0 : app.model.Data.Configuration.General.CoinsInShopCell(product.Cell);
    }

    public void BuyItem(BillingProduct product)
    {
        NPBinding.Billing.BuyProduct(product);
    }

    public void RestorePurchases()
    {
        NPBinding.Billing.RestorePurchases();
    }

    private void OnRequestForBillingProductsFinished(BillingProduct[] products, string error)
    {
        if (error != null)
        {
            Debug.LogError("Cannot request billing products: " + error);
            return;
        }

        _products = products;
        OnFinishRequestForBillingProducts(products);
    }

    private void OnRestoringPurchasesFinished(BillingTransaction[] transactions, string error)
    {
        if (error != null)
        {
            Debug.LogError("Cannot restore purchases: " + error);
            return;
        }

        foreach (var transaction in transactions)
            OnTransactionFinished(transaction);
    }

    /// <summary>
    /// Only a paid purchase gives coins; the ads are disabled by a paid or a restored one. Every
    /// transaction is reported, failed ones too.
    /// </summary>
    private void OnTransactionFinished(BillingTransaction transaction)
    {
        var state = transaction.TransactionState;
        if (state == eBillingTransactionState.FAILED)
            Debug.Log("Purchase failed: " + transaction.ProductIdentifier);

        if (transaction.ProductIdentifier == _disableAdsProductId)
        {
            if (state == eBillingTransactionState.PURCHASED || state == eBillingTransactionState.RESTORED)
                app.controller.Settings.DisableAds();
        }
        else if (state == eBillingTransactionState.PURCHASED)
        {
            app.controller.Data.Currency.AddCoins(GetProductCoinsCount(transaction.ProductIdentifier));
        }

        OnBilligTransaction(transaction);
    }
}
