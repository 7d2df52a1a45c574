using UnityEngine;

/// <summary>
/// Groups the controllers of the saved data, each found once among this object's children.
/// </summary>
public class DataController : thelab.mvc.Controller<App>
{
    private CurrencyController _currency;
    private ProgressController _progress;
    private GalleryController _gallery;
    private DragonsController _dragons;
    private PowerUpsDataController _powerUps;
    private CaveDataController _cave;

    public CurrencyController Currency { get { return Find(ref _currency); } }
    public ProgressController Progress { get { return Find(ref _progress); } }
    public GalleryController Gallery { get { return Find(ref _gallery); } }
    public DragonsController Dragons { get { return Find(ref _dragons); } }
    public PowerUpsDataController PowerUps { get { return Find(ref _powerUps); } }
    public CaveDataController Cave { get { return Find(ref _cave); } }

    private T Find<T>(ref T cached) where T : Component
    {
        if (cached == null)
            cached = GetComponentInChildren<T>(true);

        return cached;
    }
}
