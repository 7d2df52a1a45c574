/*
 * Gives the application's nine models, each through a property that looks the model up on first
 * read and caches it in a private field. A cached model that Unity destroyed compares equal to
 * null, so the next read searches again.
 */
using thelab.mvc;

/// <summary>
/// The models of the application, each found once among this object's children.
/// </summary>
public class AppModel : Model<App>
{
    private CaveModel _cave;
    private GameModel _game;
    private PanelsModel _panels;
    private ScenesModel _scenes;
    private SettingsModel _settings;
    private SoundsModel _sounds;
    private DataModel _data;
    private PlatformModel _platform;
    private TutorialModel _tutorial;

    /// <summary>
    /// GetComponentInChildren also checks this object itself, so a model placed on the root would
    /// be found too.
    /// </summary>
    public CaveModel Cave { get { return this.FindInChildren(ref _cave); } }
    public GameModel Game { get { return this.FindInChildren(ref _game); } }
    public PanelsModel Panels { get { return this.FindInChildren(ref _panels); } }
    public ScenesModel Scenes { get { return this.FindInChildren(ref _scenes); } }
    public SettingsModel Settings { get { return this.FindInChildren(ref _settings); } }
    public SoundsModel Sounds { get { return this.FindInChildren(ref _sounds); } }
    public DataModel Data { get { return this.FindInChildren(ref _data); } }
    public PlatformModel Platform { get { return this.FindInChildren(ref _platform); } }
    public TutorialModel Tutorial { get { return this.FindInChildren(ref _tutorial); } }
}
