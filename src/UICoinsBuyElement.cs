/*
 * One coin pack in the shop. Initialize shows the coin count and the localized price of the given
 * billing product, and Buy passes that product to the purchases controller. A null product leaves
 * the price blank and makes Buy do nothing. SetVisible toggles the listed objects and the widget
 * together.
 */
using System.Collections.Generic;
using thelab.mvc;
using VoxelBusters.NativePlugins;
using UnityEngine;
using UnityEngine.UI;

public class UICoinsBuyElement : View<App> 
{
    public string PurchaseProductId;
	
    [Header("Labels")]
	public Text     CoinsCountLabel;
	public Text     PriceLabel;

	[Header("Buttons")]
	public Button   BuyButton;
	
	[Header("Hiddable widgets")]
	public List<GameObject> HiddableObjects;
	public UIWidget Widget;

	public BillingProduct Product { get; private set; }

	/// <summary>
	/// Calling it with only a count shows the row with no price and no working purchase.
	/// </summary>
	public void Initialize(int coinsCount, BillingProduct product = null)
	{
		Product = product;
		CoinsCountLabel.text = coinsCount.ToString();
		PriceLabel.text = ReferenceEquals(Product, null) ? string.Empty : Product.LocalizedPrice;

		if (ReferenceEquals(Product, null))
		{
			LockButton();
		}
		else
		{
			UnlockButton();
		}
	}

    public void LockButton()
	{
    }

	public void UnlockButton()
    {
    }

    public void Buy()
    {
		if (ReferenceEquals(Product, null))
		{
			return;
		}
		app.controller.Platform.Purchases.BuyItem(Product);
    }

	public void SetVisible(bool visible)
	{
		// Each listed object is switched on or off to match the widget.
		foreach (GameObject go in HiddableObjects)
		{
			go.SetActive(visible);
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
