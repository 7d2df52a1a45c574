// Stand-in for Voxel Busters Utility (VoxelBusters.Utility.UnityGUI.MENU.GUIScrollView): a demo menu's scroll view; src only declares a field of it.
namespace VoxelBusters.Utility.UnityGUI.MENU
{
    public class GUIScrollView
    {
    }
}
