// The shop (issue "Currency, shop, in-app purchases, ads, analytics and notifications"): the shop
// panel with its three pages (crystals for coins, coin packs, no ads) and the top bar's shop, ads
// and rewarded video buttons.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        /// <summary>
        /// Pages stand this far apart: crystals at x 0, coin packs at 800 and no ads at 1600.
        /// </summary>
        const float ShopPageWidth = 800;

        static partial void BuildShop(Canvas canvas, Transform panels)
        {
            var shop = Panel<ShopMenuPanel>(panels, "Shop", TopWidgetElement.Other);
            shop.Header = Add<Text>(shop, "Header");
            Button(shop, "Back", shop.OnBackBtnHandler);
            Button(shop, "Next", shop.OnNextBtnHandler);
            Button(shop, "Previous", shop.OnPrevBtnHandler);
            // The shop's handlers run when its DoozyUI element starts its show and hide
            // animations.
            shop.UIElement.OnInAnimationsStart.AddListener(shop.OnShowingHandler);
            shop.UIElement.OnOutAnimationsStart.AddListener(shop.OnHiddingHandler);
            shop.Scrolling = Rect<UIElementsScrolling>(shop, "Pages");
            // The array's order is the page order the scrolling steps through, matching the index
            // each page is given.
            shop.Scrolling.ScrollingElements = new[] {
                Page(BuildExchange(Rect<UICrystallsExchangeWidget>(shop.Scrolling, "Crystals")), 0),
                Page(BuildCoinPacks(Rect<UICoinsBuyWidget>(shop.Scrolling, "Coins")), 1),
                Page(BuildAdsDisable(Rect<UIAdsDisableWidget>(shop.Scrolling, "NoAds")), 2)
            };

            // Without the true argument only active objects are searched: the top bar must be
            // active here, or top is null and the next line throws.
            var top = canvas.GetComponentInChildren<UITopWidget>();
            // Both element sets get a Shop button; Ads goes only into the main set.
            foreach (var set in new Component[] { top.MainUITopElements, top.OtherUITopElements })
                Button(set, "Shop", top.OnShopBtnHandler);
            Button(top.MainUITopElements, "Ads", top.OnAdsBtnClick);
            // The top bar's crystals follow the purse themselves, unlike the cave HUD's coins,
            // which wait for the pick-up flight.
            top.CrystalsWidget.AutoUpdate = true;
            // A Button is added to the rewarded ads object so a click there calls ShowAds.
            top.RewardedAdsButton.gameObject.AddComponent<Button>().onClick.AddListener(top.RewardedAdsButton.ShowAds);
        }

        /// <summary>The pages stand side by side; the scrolling moves the row to the current one.</summary>
        static RectTransform Page(Component page, int index)
        {
            // The page's object must already carry a RectTransform; GetComponent gives null
            // otherwise and the next line throws.
            var rect = page.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(ShopPageWidth, 600);
            rect.anchoredPosition = new Vector2(index * ShopPageWidth, 0);
            return rect;
        }

        static UICrystallsExchangeWidget BuildExchange(UICrystallsExchangeWidget exchange)
        {
            exchange.Widget = Add<UIWidget>(exchange, "Widget");
            exchange.TotalCoinsLabel = Add<Text>(exchange.Widget, "Total");
            // One exchange element per crystal colour, each with More and Less buttons; the shared
            // Exchange button calls the widget's Buy.
            foreach (var type in new[] { CrystalTypes.Red, CrystalTypes.Blue, CrystalTypes.Green })
            {
                var element = Add<UICrystallsExchangeElement>(exchange.Widget, type.ToString());
                element.CrystalType = type;
                element.CrystalsCountLabel = Add<Text>(element, "Count");
                element.CoinsExchangeCountLabel = Add<Text>(element, "Price");
                element.Effect = Object("Effect", element.transform);
                Button(element, "More", element.IncreaseCrystals);
                Button(element, "Less", element.DecreaseCrystals);
            }
            Button(exchange.Widget, "Exchange", exchange.Buy);
            return exchange;
        }

        /// <summary>One coin pack per shop cell, under the ids that PurchasesModel sells them as.</summary>
        static UICoinsBuyWidget BuildCoinPacks(UICoinsBuyWidget coins)
        {
            // Pack names count from 1, so the id at index 0 becomes Pack1; the packs follow
            // CoinPackIds in order.
            for (int i = 0; i < EntryScene.CoinPackIds.Length; i++)
            {
                var pack = Add<UICoinsBuyElement>(coins, "Pack" + (i + 1));
                pack.PurchaseProductId = EntryScene.CoinPackIds[i];
                pack.Widget = Add<UIWidget>(pack, "Widget");
                pack.CoinsCountLabel = Add<Text>(pack.Widget, "Coins");
                pack.PriceLabel = Add<Text>(pack.Widget, "Price");
                pack.BuyButton = Button(pack, "Buy", pack.Buy);
                // Only the buy button is in the pack's hideable list.
                pack.HiddableObjects = new List<GameObject> { pack.BuyButton.gameObject };
            }
            return coins;
        }

        static UIAdsDisableWidget BuildAdsDisable(UIAdsDisableWidget ads)
        {
            // The no-ads page sells the product under EntryScene.DisableAdsId.
            ads.PurchaseProductId = EntryScene.DisableAdsId;
            ads.DisableAdsLabel = Add<Text>(ads, "Label");
            ads.ButtonWidget = Add<UIWidget>(ads, "Widget");
            ads.PriceLabel = Add<Text>(ads.ButtonWidget, "Price");
            Button(ads.ButtonWidget, "DisableAds", ads.Buy);
            return ads;
        }
    }
}
