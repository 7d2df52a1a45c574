using thelab.mvc;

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

    public AdsModel Ads { get { return this.FindInChildren(ref _ads); } }
    public AnalyticsModel Analytics { get { return this.FindInChildren(ref _analytics); } }
    public NotificationsModel Notifications { get { return this.FindInChildren(ref _notifications); } }
    public PurchasesModel Purchases { get { return this.FindInChildren(ref _purchases); } }
}
