// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.CrossPlatformNotification): a local notification's values.
using System;

namespace VoxelBusters.NativePlugins
{
    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }

        public DateTime FireDate { get; set; }
    }
}
