// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.BillingProduct): a product of the store, holding its values.
namespace VoxelBusters.NativePlugins
{
    public class BillingProduct
    {
        public string ProductIdentifier { get; set; }

        public bool IsConsumable { get; set; }
    }
}
