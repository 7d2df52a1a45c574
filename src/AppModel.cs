using thelab.mvc;
using UnityEngine;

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

    public CaveModel Cave { get { return Find(ref _cave); } }
    public GameModel Game { get { return Find(ref _game); } }
    public PanelsModel Panels { get { return Find(ref _panels); } }
    public ScenesModel Scenes { get { return Find(ref _scenes); } }
    public SettingsModel Settings { get { return Find(ref _settings); } }
    public SoundsModel Sounds { get { return Find(ref _sounds); } }
    public DataModel Data { get { return Find(ref _data); } }
    public PlatformModel Platform { get { return Find(ref _platform); } }
    public TutorialModel Tutorial { get { return Find(ref _tutorial); } }

    private T Find<T>(ref T cached) where T : Component
    {
        if (cached == null)
            cached = GetComponentInChildren<T>(true);

        return cached;
    }
}
