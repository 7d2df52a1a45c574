using System;
using thelab.mvc;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Local notifications of the device, scheduled through Voxel Busters' notification service.
/// </summary>
public class NotificationsModel : Model<App>
{
    [SerializeField]
    private string _caveTreasuresMessage;

    private string _caveTreasuresNotificationId;

    /// <summary>
    /// Only the latest time is kept: a notification scheduled earlier for the cave treasures is
    /// cancelled first.
    /// </summary>
    public void ScheduleCaveTreasuresNotification(DateTime notificationTime)
    {
        if (_caveTreasuresNotificationId != null)
            NPBinding.NotificationService.CancelLocalNotification(_caveTreasuresNotificationId);

        _caveTreasuresNotificationId = NPBinding.NotificationService.ScheduleLocalNotification(new CrossPlatformNotification {
            AlertBody = _caveTreasuresMessage,
            FireDate = notificationTime
        });
    }
}
