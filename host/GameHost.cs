// The start: registers the scenes that ScenesModel loads, loads _entry as Unity loads the first
// scene, and runs the frame loop.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class GameHost
    {
        /// <summary>A fresh world with the game's scenes registered and _entry loaded.</summary>
        public static App Start()
        {
            Engine.Reset();
            SceneManager.Register(EntryScene.Name, EntryScene.Build);
            SceneManager.Register(UIScene.Name, UIScene.Build);
            RegisterLevelScenes();
            RegisterCaveScenes();
            SceneManager.LoadScene(EntryScene.Name);
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>(); // as the first scene holds one
            return Object.FindObjectOfType<App>();
        }

        // The HUD and location scenes, and the cave scenes, in files of their own.
        static partial void RegisterLevelScenes();
        static partial void RegisterCaveScenes();

        /// <summary>Runs frames until the first panel shows, as the player waits for the loading screen.</summary>
        public static bool Boot(App app)
        {
            return Engine.RunUntil(() => app.view.Panels.GetCurrentPanel() != null
                && !app.controller.Panels.PreloadPanel.PanelWidget.isVisible, 300);
        }

        /// <summary>Runs frames until Application.Quit, or until the given count when it is positive.</summary>
        public static void Run(int frames = 0)
        {
            for (int i = 0; (frames <= 0 || i < frames) && !Engine.IsQuitRequested; i++)
                Engine.Step();
        }
    }
}
