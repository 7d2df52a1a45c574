/*
 * Shop tab that fills each child coin element with a coin count and billing product for that
 * element's product id. On Start it uses products the purchases model already holds. When a
 * billing-product request finishes, it refills the elements from the returned array. Awake
 * subscribes to that event and OnDestroy unsubscribes.
 */
using VoxelBusters.NativePlugins;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;

public class UICoinsBuyWidget : UIShopWidget
{
    private List<UICoinsBuyElement> _elements = new List<UICoinsBuyElement>();


    public UICoinsBuyWidget()
    {
    }

    public string Header { get { return string.Empty; } }

    public override void Awake()
    {
        base.Awake();

        // Elements are collected once here, so children added later are never initialized or shown
        // by this widget.
        _elements = GetComponentsInChildren<UICoinsBuyElement>().ToList();

        app.model.Platform.Purchases.OnFinishRequestForBillingProducts += OnFinishRequestForBillingProducts;
    }

    private void Start()
    {
        Initialize();
    }

    private void OnFinishRequestForBillingProducts(BillingProduct[] billingProducts)
    {

        foreach (var element in _elements)
        {
            var coinsCount = app.model.Platform.Purchases.GetProductCoinsCount(element.PurchaseProductId);
            // FirstOrDefault gives null when the returned array lacks this id, and that null is
            // passed on to the element.
            var billingProduct = billingProducts.FirstOrDefault(p => p.ProductIdentifier == element.PurchaseProductId);
            element.Initialize(coinsCount, billingProduct);
        }
    }

    public override string Name { get {return ScriptLocalization.Get("Game/Terms/Coins").ToUpper(); } }

    public override void Initialize()
    {
        foreach (var element in _elements)
        {
            int coinsCount = app.model.Platform.Purchases.GetProductCoinsCount(element.PurchaseProductId);
            var billingProduct = app.model.Platform.Purchases.GetProductById(element.PurchaseProductId);
            element.Initialize(coinsCount, billingProduct);
        }
    }

    public override void SetVisible(bool visible)
    {
        foreach (var element in _elements)
        {
            element.SetVisible(visible);
        }
    }

    void OnDestroy()
    {
        // Removing the handler added in Awake stops the purchases model from calling back into a
        // destroyed widget.
        app.model.Platform.Purchases.OnFinishRequestForBillingProducts -= OnFinishRequestForBillingProducts;
    }
}
