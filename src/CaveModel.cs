/*
 * Drives entering and leaving the cave scene and pausing inside it. GoToCave remembers the open
 * panel, shows the preload panel and loads the cave. The load callback hides the preload panel,
 * switches audio to cave mode and raises OnCaveLoaded. ExitCave logs analytics and unloads the
 * cave, and its callback returns to the remembered panel and raises OnCaveExit. Pausing works
 * through Time.timeScale.
 */
using System;
using UnityEngine;

public class CaveModel : thelab.mvc.Model<App>
{
    public event Action OnCaveLoaded = () => { };
    public event Action OnCaveExit = () => { };

    public event Action OnCavePaused = () => { };
    public event Action OnCaveUnpaused = () => { };

    bool isPaused = false;

    public bool IsInCave { get; private set; }

    public void GoToCave()
    {
        // Read before the preload panel is shown, so the unload callback can move back to this
        // panel type.
        _caveOpenPanelType = app.view.Panels.GetCurrentPanel().GetType();

        app.controller.Panels.ShowPreloadPanel();

        // Set before the load callback runs, so IsInCave is already true during loading.
        IsInCave = true;
        app.model.Scenes.LoadCave(OnCaveSceneLoaded);
    }

    System.Type _caveOpenPanelType;
    public void ExitCave()
    {
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.cave_exit.ToString());
        app.controller.Platform.Analytics.LogEvent(
        AnalyticsModel.Events.cave_exit_control.ToString(),
        new System.Collections.Generic.Dictionary<string, object>
        {
        {AnalyticsModel.Parameters.supports_gyro.ToString(), UnityEngine.SystemInfo.supportsGyroscope.ToString()},
        {AnalyticsModel.Parameters.control_mode.ToString(), app.model.Game.Player.ControlMode.ToString()},
        }
        );

        app.controller.Panels.ShowPreloadPanel();

        IsInCave = false;
        app.controller.Sounds.PlaySoundAndForget("Persistent", "CA-Teleport");
        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Menu);
        app.model.Scenes.UnloadCave(OnCaveSceneUnloaded);
    }

    void OnCaveSceneLoaded()
    {
        app.controller.Panels.HidePreloadPanel();
        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Cave);
        app.controller.Sounds.PlaySoundAndForget("Persistent", "CA-Teleport");

        OnCaveLoaded();
    }

    void OnCaveSceneUnloaded()
    {
        app.controller.Panels.HidePreloadPanel();

        app.controller.Panels.MoveOnToPanel(_caveOpenPanelType);

        OnCaveExit();
    }


    public void PauseGame()
    {
        if (isPaused)
        {
            return;
        }

        isPaused = true;
        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Menu);

        // A time scale of 0 halts time-scaled updates until ResumeGame sets it back to 1.
        Time.timeScale = 0f;

        OnCavePaused();
    }
    /// <summary>
    /// Runs without checking isPaused, so a call while not paused still sets the cave listener mode
    /// and raises OnCaveUnpaused.
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1f;
        isPaused = false;
        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Cave);

        OnCaveUnpaused();
    }
}
