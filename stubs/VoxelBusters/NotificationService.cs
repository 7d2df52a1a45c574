// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins.NotificationService): local notifications are recorded, not shown.
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public class NotificationService
    {
        private int _nextId;

        /// <summary>Stand-in only: the notifications scheduled and not cancelled, by id.</summary>
        public readonly Dictionary<string, CrossPlatformNotification> ScheduledNotifications = new Dictionary<string, CrossPlatformNotification>();

        /// <summary>Records the notification and returns its id.</summary>
        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            string id = (++_nextId).ToString();
            ScheduledNotifications[id] = notification;
            return id;
        }

        public void CancelLocalNotification(string notificationId)
        {
            ScheduledNotifications.Remove(notificationId);
        }
    }
}
