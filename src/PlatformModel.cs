using thelab.mvc;
using UnityEngine;

/// <summary>
/// Groups the models of the device and vendor services, each found once among this object's
/// children.
/// </summary>
public class PlatformModel : Model<App>
{
    private AdsModel _ads;
    private AnalyticsModel _analytics;
    private NotificationsModel _notifications;
    private PurchasesModel _purchases;

    public AdsModel Ads { get { return Find(ref _ads); } }
    public AnalyticsModel Analytics { get { return Find(ref _analytics); } }
    public NotificationsModel Notifications { get { return Find(ref _notifications); } }
    public PurchasesModel Purchases { get { return Find(ref _purchases); } }

    private T Find<T>(ref T cached) where T : Component
    {
        if (cached == null)
            cached = GetComponentInChildren<T>(true);

        return cached;
    }
}
