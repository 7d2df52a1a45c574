using thelab.mvc;

/// <summary>
/// The views of the application. Game and Panels are found once among this object's children; the
/// cave view lives in the cave scene, so it is null while the cave is not loaded.
/// </summary>
public class AppView : View<App>
{
    private CaveView _cave;
    private GameView _game;
    private PanelsView _panels;

    public CaveView Cave
    {
        get
        {
            if (_cave == null)
                _cave = FindObjectOfType<CaveView>();

            return _cave;
        }
    }

    public GameView Game { get { return this.FindInChildren(ref _game); } }
    public PanelsView Panels { get { return this.FindInChildren(ref _panels); } }
}
