/*
 * Switches scenes additively between the menu UI, a gameplay location with its HUD, and the cave
 * with its own UI; each switch unloads the scenes it replaces. Location scenes are looked up from
 * inspector entries by game mode and location. Loads started with a callback run through
 * LoadingCoroutine, which raises OnLoadingStarted, publishes averaged progress, then raises
 * OnLoadingComplete before the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using thelab.mvc;

public class ScenesModel : Model<App> {
    /// <summary>
    /// Both events start with empty delegates, so they can be invoked without null checks even when
    /// nothing has subscribed.
    /// </summary>
    public event Action OnLoadingStarted = () => {};
    public event Action OnLoadingComplete = () => {};
    public float LoadingProgress { get; private set; }

    [SerializeField]
    private string _uiScene;
    [SerializeField]
    private string _hudScene;

    [SerializeField]
    private List<LocationSceneInfo> _locationScenes = new List<LocationSceneInfo>();

    [SerializeField]
    private string _caveScene;
    [SerializeField]
    private string _caveUIScene;

    /// <summary>
    /// Entry of the loaded location scene, or null when none is loaded; LoadLocation compares it by
    /// reference.
    /// </summary>
    private LocationSceneInfo _currentLocation;

    public IEnumerable<LocationSceneInfo> GetLocationScenes() {
        return _locationScenes.Where(s => s != null);
    }

    /// <summary>
    /// Returns the first entry matching both game mode and location, or null when none matches;
    /// null inspector entries are skipped.
    /// </summary>
    public LocationSceneInfo GetLocationSceneInfo(GameModeModel.Code gameMode, Locations location) {
        return GetLocationScenes().FirstOrDefault(l => l.GameMode == gameMode && l.Location == location);
    }

    public string GetScene(GameModeModel.Code gameMode, Locations location) {
        var sceneInfo = GetLocationSceneInfo(gameMode, location);
        if (sceneInfo == null) {
            throw new Exception("Cannot find scene for location " + location);
        }
        return sceneInfo.Scene;
    }

    /// <summary>
    /// Shows the preload panel while loading. Once progress completes, the panel is hidden, the UI
    /// frame rate is applied and the callback runs.
    /// </summary>
    public void LoadUI(Action callback = null) {
        app.controller.Panels.ShowPreloadPanel();
        var uiLoading = SceneManager.LoadSceneAsync(_uiScene, LoadSceneMode.Additive);
        Action complete = () => {
            app.controller.Panels.HidePreloadPanel();
            app.controller.Settings.SetFrameRate(
                app.model.Data.Configuration.General.GetFrameRate(TargetFPS.UI)
            );
            if (callback != null) callback();
        };

        StartCoroutine(LoadingCoroutine(complete, uiLoading));
    }

    public void LoadLocation(GameModeModel.Code gameMode, Locations location, Action callback = null) {
        var newScene = GetLocationSceneInfo(gameMode, location);
        // Requesting the entry that is already loaded only runs the callback. If no entry matches
        // and none is loaded, both values are null and this branch is taken too.
        if (_currentLocation == newScene) {
            if (callback != null) callback();
            return;
        }
        _currentLocation = newScene;
        app.controller.Settings.SetFrameRate(
            app.model.Data.Configuration.General.GetFrameRate(TargetFPS.Game)
        );
        try {
            SceneManager.UnloadScene(_uiScene);

            var locationScene = GetScene(gameMode, location);

            var loadingLocation = SceneManager.LoadSceneAsync(locationScene, LoadSceneMode.Additive);
            var loadingHud = SceneManager.LoadSceneAsync(_hudScene, LoadSceneMode.Additive);

            // Without a callback the scenes still load, but no coroutine runs, so the loading
            // events and progress are not updated.
            if (callback != null) {
                StartCoroutine(LoadingCoroutine(callback, loadingLocation, loadingHud));
            }
        } catch(Exception e) {
            Debug.LogError("Cannot load location " + location);
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Unloads the current location and HUD, then reloads the UI and moves to the main menu panel
    /// before the callback. With no location loaded, _currentLocation.Scene throws and the catch
    /// logs it.
    /// </summary>
    public void UnloadLocation(Action callback = null) {
        try {
            SceneManager.UnloadScene(_currentLocation.Scene);
            SceneManager.UnloadScene(_hudScene);

            LoadUI(() => {
                app.controller.Panels.MoveOnToPanel<MainMenuPanel>();
                if (callback != null)
                    callback();
            });

            _currentLocation = null;
        } catch(Exception e) {
            Debug.LogError("Cannot unload location scene" + _currentLocation);
            Debug.LogException(e);
        }
    }

    public void LoadCave(Action callback = null) {
        app.controller.Settings.SetFrameRate(
            app.model.Data.Configuration.General.GetFrameRate(TargetFPS.Game)
        );

        try {
            SceneManager.UnloadScene(_uiScene);

            var loadingCave = SceneManager.LoadSceneAsync(_caveScene, LoadSceneMode.Additive);
            var loadingCaveUI = SceneManager.LoadSceneAsync(_caveUIScene, LoadSceneMode.Additive);

            if (callback != null) {
                StartCoroutine(LoadingCoroutine(callback, loadingCave, loadingCaveUI));
            }
        } catch(Exception e) {
            Debug.LogError("Cannot load cave scene");
            Debug.LogException(e);
        }
    }

    public void UnloadCave(Action callback = null) {
        try {
            SceneManager.UnloadScene(_caveScene);
            SceneManager.UnloadScene(_caveUIScene);

            LoadUI(() => {
                app.controller.Panels.MoveOnToPanel<MainMenuPanel>();
                if (callback != null)
                    callback();
            });

            _currentLocation = null;
        } catch(Exception e) {
            Debug.LogError("Cannot unload cave scene");
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Polls once per frame until the averaged progress reaches 1, then holds at 1 for half a
    /// second before announcing completion and running the callback.
    /// </summary>
    private IEnumerator LoadingCoroutine(Action callback, params AsyncOperation[] asyncOperations) {
        OnLoadingStarted();
        LoadingProgress = 0;

        while (true) {
            // Averages progress over all operations: two operations at 0.9 and 0.5 give (90 + 50)
            // / 2 / 100 = 0.7. Each progress is at most 1, so the average reaches 1 only when
            // every operation does.
            LoadingProgress = asyncOperations.Sum(o => o.progress * 100f)/asyncOperations.Count()/100f;
            if (LoadingProgress >= 1) {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        LoadingProgress = 1f;

        yield return new WaitForSeconds(0.5f);

        OnLoadingComplete();

        TimeDebuger.DebugMessage("Scenes loading complete");

        if (callback != null) {
            callback();
        }
    }
}

[Serializable]
public class LocationSceneInfo {
    public GameModeModel.Code GameMode;
    public Locations Location;
    public string Scene;
}
