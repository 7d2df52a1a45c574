/*
 * Holds the four platform sub-controllers that other code reaches through app.controller.Platform.
 */
using UnityEngine;

public class PlatformController : thelab.mvc.Controller<App>
{
    public NotificationsController Notifications;
    public PurchasesController Purchases;
    public AdsController Ads;
    public AnalyticsController Analytics;
}
