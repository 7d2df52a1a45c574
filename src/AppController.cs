/*
 * Gives the application's ten controllers, each through a property. On first read the property
 * searches this object and its children, inactive ones included, and keeps the result in a backing
 * field. Later reads return the kept component unless Unity has destroyed it, because then the
 * field compares equal to null and the search runs again.
 */
using thelab.mvc;

/// <summary>
/// The controllers of the application, each found once among this object's children.
/// </summary>
public class AppController : Controller<App>
{
    /// <summary>
    /// Each field is filled through ref by FindInChildren and stays null until its property is
    /// first read.
    /// </summary>
    private GameController _game;
    private PanelsController _panels;
    private PlatformController _platform;
    private ScenesController _scenes;
    private SettingsController _settings;
    private SoundsController _sounds;
    private TutorialController _tutorial;
    private CaveController _cave;
    private PowerUpsController _powerUps;
    private DataController _data;

    /// <summary>
    /// If no child carries the component, the field stays null, so every read searches again and
    /// returns null.
    /// </summary>
    public GameController Game { get { return this.FindInChildren(ref _game); } }
    public PanelsController Panels { get { return this.FindInChildren(ref _panels); } }
    public PlatformController Platform { get { return this.FindInChildren(ref _platform); } }
    public ScenesController Scenes { get { return this.FindInChildren(ref _scenes); } }
    public SettingsController Settings { get { return this.FindInChildren(ref _settings); } }
    public SoundsController Sounds { get { return this.FindInChildren(ref _sounds); } }
    public TutorialController Tutorial { get { return this.FindInChildren(ref _tutorial); } }
    public CaveController Cave { get { return this.FindInChildren(ref _cave); } }
    public PowerUpsController PowerUps { get { return this.FindInChildren(ref _powerUps); } }
    public DataController Data { get { return this.FindInChildren(ref _data); } }
}
