using thelab.mvc;
using UnityEngine;

/// <summary>
/// The controllers of the application, each found once among this object's children.
/// </summary>
public class AppController : Controller<App>
{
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

    public GameController Game { get { return Find(ref _game); } }
    public PanelsController Panels { get { return Find(ref _panels); } }
    public PlatformController Platform { get { return Find(ref _platform); } }
    public ScenesController Scenes { get { return Find(ref _scenes); } }
    public SettingsController Settings { get { return Find(ref _settings); } }
    public SoundsController Sounds { get { return Find(ref _sounds); } }
    public TutorialController Tutorial { get { return Find(ref _tutorial); } }
    public CaveController Cave { get { return Find(ref _cave); } }
    public PowerUpsController PowerUps { get { return Find(ref _powerUps); } }
    public DataController Data { get { return Find(ref _data); } }

    private T Find<T>(ref T cached) where T : Component
    {
        if (cached == null)
            cached = GetComponentInChildren<T>(true);

        return cached;
    }
}
