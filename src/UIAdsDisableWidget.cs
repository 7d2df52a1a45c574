/*
 * Shop entry for the ad-removal purchase. It fills its labels from the billing product matching
 * PurchaseProductId, taking it either from the product list when that arrives or from the purchase
 * model through Initialize. Every billing transaction reruns Initialize, so the view switches to
 * its purchased state once settings report ads disabled. Handlers are attached in Awake and
 * detached in OnDestroy.
 */
using VoxelBusters.NativePlugins;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIAdsDisableWidget : UIShopWidget
{
	public string PurchaseProductId;
	public Text DisableAdsLabel;
	public Text PriceLabel;
    public UIWidget ButtonWidget;

	public BillingProduct Product { get; private set; }

	public override void Awake()
	{
		base.Awake();
		app.model.Platform.Purchases.OnFinishRequestForBillingProducts += OnFinishRequestForBillingProducts;
		app.model.Platform.Purchases.OnBilligTransaction += OnBilligTransaction;
	}

	private void OnBilligTransaction(BillingTransaction billingTransaction)
	{
		Initialize();
	}

	private void OnFinishRequestForBillingProducts(BillingProduct[] billingProducts)
	{
		// FirstOrDefault gives null when no product matches, which leaves the price blank and
		// makes Buy do nothing.
		var product = billingProducts.FirstOrDefault(p => p.ProductIdentifier == PurchaseProductId);
		InnerInitialize(product);
	}

	public override string Name
	{
		get { return I2.Loc.ScriptLocalization.Get("UI/Screens/Shop/DisableAds").ToUpper(); }
	}

	public override void Initialize()
	{
		var product = app.model.Platform.Purchases.GetProductById(PurchaseProductId);
		InnerInitialize(product);
	}

	private void InnerInitialize(BillingProduct product)
	{
		Product = product;

		// The settings flag wins over the product: the product is still stored, but no price is
		// shown.
		if (app.model.Data.Settings.AdsDisabled)
		{
			AdsDisabled();
		}
		else
		{
            DisableAdsLabel.text = I2.Loc.ScriptLocalization.Get("UI/Screens/Shop/DisableAds/DisableAdsText").ToUpper();
            PriceLabel.text = ReferenceEquals(Product, null) ? string.Empty : Product.LocalizedPrice;
		}
	}

	public override void SetVisible(bool visible)
	{
	}

	public void Buy()
	{
		// Nothing is bought until a product has been set.
		if (ReferenceEquals(Product, null))
		{
			return;
		}
		app.controller.Platform.Purchases.BuyItem(Product);
	}

	private void AdsDisabled()
	{
		ButtonWidget.Hide();
		PriceLabel.enabled = false;
		DisableAdsLabel.text = I2.Loc.ScriptLocalization.Get("UI/Screens/Shop/DisableAds/AdsDisabled").ToUpper();
	}

	private void OnDestroy()
	{
		app.model.Platform.Purchases.OnFinishRequestForBillingProducts -= OnFinishRequestForBillingProducts;
		app.model.Platform.Purchases.OnBilligTransaction -= OnBilligTransaction;
	}
}
