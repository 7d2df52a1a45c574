using System.Collections;
using thelab.mvc;

/// <summary>
/// Root of the application: its children hold the model, view and controller. It starts the game by
/// loading the UI scene, as ScenesModel does after unloading a location or the cave.
/// </summary>
public class App : BaseApplication<AppModel, AppView, AppController>
{
    void Start()
    {
        StartCoroutine(BootCoroutine());
    }

    /// <summary>
    /// Waits one frame, so every Start of the entry scene has run first: DataModel has loaded the
    /// saves, SettingsController has initialized the settings and PlayerModel has read its control
    /// mode before the UI scene and its panels come.
    /// </summary>
    IEnumerator BootCoroutine()
    {
        yield return null;

        controller.Scenes.LoadUI(() => {
            controller.Panels.MoveOnToPanel<MainMenuPanel>();
        });
    }
}
