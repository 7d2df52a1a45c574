/*
 * Passes requests to schedule the cave treasures notification at a given time to the platform
 * notifications model.
 */
using UnityEngine;
using System;

public class NotificationsController : thelab.mvc.Controller<App>
{
    private NotificationsModel _model { get { return app.model.Platform.Notifications; } }

    #region Game API

    public void ScheduleCaveTreasuresNotification(DateTime notificationTime)
    {
        _model.ScheduleCaveTreasuresNotification(notificationTime);
    }

    #endregion
}
