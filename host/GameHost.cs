// The start: registers the scenes that ScenesModel loads, loads _entry as Unity loads the first
// scene, and runs the frame loop.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class GameHost
    {
        /// <summary>A fresh world with the game's scenes registered and _entry loaded.</summary>
        public static App Start()
        {
            Engine.Reset();
            SceneManager.Register(EntryScene.Name, EntryScene.Build);
            SceneManager.Register(UIScene.Name, UIScene.Build);
            SceneManager.LoadScene(EntryScene.Name);
            return Object.FindObjectOfType<App>();
        }

        /// <summary>Runs frames until Application.Quit, or until the given count when it is positive.</summary>
        public static void Run(int frames = 0)
        {
            for (int i = 0; (frames <= 0 || i < frames) && !Engine.IsQuitRequested; i++)
                Engine.Step();
        }
    }
}
