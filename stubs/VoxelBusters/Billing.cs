// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.Billing): a store that is never paid; every purchase fails, only a test's own call buys a product.
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins
{
    public class Billing
    {
        public delegate void RequestForBillingProductsCompletion(BillingProduct[] products, string error);
        public delegate void ProductPurchaseCompletion(BillingTransaction transaction);
        public delegate void RestorePurchasesCompletion(BillingTransaction[] transactions, string error);

        public static event RequestForBillingProductsCompletion DidFinishRequestForBillingProductsEvent;
        public static event ProductPurchaseCompletion DidFinishProductPurchaseEvent;
        public static event RestorePurchasesCompletion DidFinishRestoringPurchasesEvent;

        private readonly HashSet<string> _purchased = new HashSet<string>();

        /// <summary>Stand-in only: the product ids BuyProduct was asked for, in order.</summary>
        public readonly List<string> PurchaseRequests = new List<string>();

        /// <summary>Stand-in only, a setting: the store's products and their prices, as its console
        /// holds them (product id to localized price).</summary>
        public readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

        /// <summary>Answers at once with those of the asked-for products that the store sells, priced.</summary>
        public void RequestForBillingProducts(BillingProduct[] products)
        {
            var sold = products.Where(p => Prices.ContainsKey(p.ProductIdentifier)).ToArray();
            foreach (var product in sold)
                product.LocalizedPrice = Prices[product.ProductIdentifier];
            if (DidFinishRequestForBillingProductsEvent != null)
                DidFinishRequestForBillingProductsEvent(sold, null);
        }

        /// <summary>Nobody pays: the purchase finishes as failed.</summary>
        public void BuyProduct(BillingProduct product)
        {
            PurchaseRequests.Add(product.ProductIdentifier);
            Finish(new BillingTransaction(product.ProductIdentifier, eBillingTransactionState.FAILED));
        }

        /// <summary>Gives back, as restored, the products that a test has bought.</summary>
        public void RestorePurchases()
        {
            var transactions = _purchased.Select(id => new BillingTransaction(id, eBillingTransactionState.RESTORED)).ToArray();
            if (DidFinishRestoringPurchasesEvent != null)
                DidFinishRestoringPurchasesEvent(transactions, null);
        }

        /// <summary>Stand-in only, for tests alone (the game and the host never call it): the store
        /// completes a paid purchase of the product and reports it.</summary>
        public void SimulatePurchaseForTest(string productIdentifier)
        {
            _purchased.Add(productIdentifier);
            Finish(new BillingTransaction(productIdentifier, eBillingTransactionState.PURCHASED));
        }

        /// <summary>Stand-in only: forgets every purchase and request.</summary>
        public void ResetForTest()
        {
            _purchased.Clear();
            PurchaseRequests.Clear();
        }

        private static void Finish(BillingTransaction transaction)
        {
            if (DidFinishProductPurchaseEvent != null)
                DidFinishProductPurchaseEvent(transaction);
        }
    }
}
