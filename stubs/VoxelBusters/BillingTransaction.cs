// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.BillingTransaction, eBillingTransactionState): the outcome of a purchase.
namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED,
        RESTORED
    }

    public class BillingTransaction
    {
        public BillingTransaction(string productIdentifier, eBillingTransactionState transactionState)
        {
            ProductIdentifier = productIdentifier;
            TransactionState = transactionState;
        }

        public string ProductIdentifier { get; private set; }

        public eBillingTransactionState TransactionState { get; private set; }
    }
}
