/*
 * Acts as the root configuration hub. It holds serialized references to each per-area config model
 * and to a Configuration asset, and hands them out through read-only properties. The Inspector
 * wiring decides which instances callers reach, and nothing here creates or checks them.
 */
using UnityEngine;

public class ConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private string ReserveJSONPath;
    [SerializeField] private string ReserveJSONName;
    [SerializeField] private GeneralConfigModel _general;
    [SerializeField] private ObjectsConfigModel _objects;
    [SerializeField] private PowerUpsConfigModel _buffs;
    [SerializeField] private DragonsConfigModel _dragons;
    [SerializeField] private LocationsConfigModel _locations;
    [SerializeField] private TimeConfigModel _time;
    [SerializeField] private GameModesConfigModel _gameModes;
    [SerializeField] private CaveConfigModel _cave;
    [SerializeField] private RouletteConfigModel _roulette;
    /// <summary>
    /// This reference is separate from the Configuration each sub-model holds, and nothing here
    /// ensures they point to the same asset.
    /// </summary>
    [SerializeField] private Configuration _newConfig;

    public GeneralConfigModel General { get { return _general; } }
    public ObjectsConfigModel Objects { get { return _objects; } }
    public PowerUpsConfigModel PowerUps { get { return _buffs; } }
    public DragonsConfigModel Dragons { get { return _dragons; } }
    public LocationsConfigModel Locations { get { return _locations; } }
    public TimeConfigModel Time { get { return _time; } }
    public GameModesConfigModel GameModes { get { return _gameModes; } }
    public CaveConfigModel Cave { get { return _cave; } }
    public RouletteConfigModel Roulette { get { return _roulette; } }
    public Configuration NewConfig { get { return _newConfig; } }

    public void SerializeToJson()
    {
    }

    public void DeserializeFromJson()
    {
    }
}
