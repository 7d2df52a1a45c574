// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.Demo.NPDisabledFeatureDemo): base component of the demo screens.
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class NPDisabledFeatureDemo : MonoBehaviour
    {
    }
}
