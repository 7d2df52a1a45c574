/// <summary>
/// Groups the controllers of the saved data, each found once among this object's children.
/// </summary>
public class DataController : thelab.mvc.Controller<App>
{
    /// <summary>
    /// Each field is filled on first read of its property. A destroyed or missing child leaves it
    /// null, and the next read searches again.
    /// </summary>
    private CurrencyController _currency;
    private ProgressController _progress;
    private GalleryController _gallery;
    private DragonsController _dragons;
    private PowerUpsDataController _powerUps;
    private CaveDataController _cave;

    /// <summary>
    /// CaveAwardsView adds picked-up coins and crystals here, and CaveController spends element
    /// costs here.
    /// </summary>
    public CurrencyController Currency { get { return this.FindInChildren(ref _currency); } }
    public ProgressController Progress { get { return this.FindInChildren(ref _progress); } }
    public GalleryController Gallery { get { return this.FindInChildren(ref _gallery); } }
    public DragonsController Dragons { get { return this.FindInChildren(ref _dragons); } }
    public PowerUpsDataController PowerUps { get { return this.FindInChildren(ref _powerUps); } }
    /// <summary>
    /// CaveDataController, separate from the CaveController reached through AppController.Cave.
    /// </summary>
    public CaveDataController Cave { get { return this.FindInChildren(ref _cave); } }
}
