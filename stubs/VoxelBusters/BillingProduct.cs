// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.BillingProduct): a product of the store, holding its values.
namespace VoxelBusters.NativePlugins
{
    public class BillingProduct
    {
        public string ProductIdentifier { get; set; }

        public bool IsConsumable { get; set; }

        /// <summary>The price as the store shows it to the player, set by the store's answer.</summary>
        public string LocalizedPrice { get; set; }
    }
}
