// The platform models' inspector values (issue "Currency, shop, in-app purchases, ads, analytics
// and notifications"): the products the game sells, and the store's prices for them.
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        /// <summary>The coin packs, one per shop cell (Cell1, Cell2, Cell3), and the no-ads product.</summary>
        public static readonly string[] CoinPackIds = { "coins_pack_1", "coins_pack_2", "coins_pack_3" };
        public const string DisableAdsId = "disable_ads";

        static partial void BuildShopParts(App app)
        {
            var products = new List<PurchasesModel.CoinsProduct>();
            for (int i = 0; i < CoinPackIds.Length; i++)
                products.Add(new PurchasesModel.CoinsProduct { ProductId = CoinPackIds[i], Cell = (GeneralConfigModel.ShopCell)i });
            app.model.Platform.Purchases.Set("_coinsProducts", products).Set("_disableAdsProductId", DisableAdsId);
            app.model.Platform.Notifications.Set("_caveTreasuresMessage", "New treasures are waiting in the cave!");

            // What the store's console would hold: the products on sale and their prices.
            var prices = NPBinding.Billing.Prices;
            prices[CoinPackIds[0]] = "$0.99";
            prices[CoinPackIds[1]] = "$3.99";
            prices[CoinPackIds[2]] = "$6.99";
            prices[DisableAdsId] = "$2.99";
        }
    }
}
