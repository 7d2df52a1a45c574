// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.AddressBookContact): an address book entry; src only declares a field of it.
namespace VoxelBusters.NativePlugins
{
    public class AddressBookContact
    {
    }
}
