// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.NPBinding): the entry point to the device services.
namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        private static Billing _billing;
        private static CloudServices _cloudServices;
        private static NotificationService _notificationService;

        public static Billing Billing
        {
            get { return _billing ?? (_billing = new Billing()); }
        }

        public static CloudServices CloudServices
        {
            get { return _cloudServices ?? (_cloudServices = new CloudServices()); }
        }

        public static NotificationService NotificationService
        {
            get { return _notificationService ?? (_notificationService = new NotificationService()); }
        }
    }
}
