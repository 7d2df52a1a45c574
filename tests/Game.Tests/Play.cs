// Starts the game through the host, each test from a fresh world and fresh PlayerPrefs.
using System.IO;
using System.Linq;
using DoozyUI;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Fresh PlayerPrefs, then the host's start, run until the main menu shows.</summary>
    public static App Start(bool freshPrefs = true)
    {
        if (freshPrefs)
        {
            var file = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid() + ".json");
            PlayerPrefs.FilePath = file;
        }
        else
        {
            PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        }
        var app = GameHost.Start();
        Assert.True(Engine.RunUntil(() => Panel<MainMenuPanel>() != null && Panel<MainMenuPanel>().isVisible, 300));
        return app;
    }

    public static T Panel<T>() where T : PanelView => Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();

    /// <summary>Clicks the active button of that name, as a touch on it would.</summary>
    public static void Click(string name) => Assert.Null(Commands.Click(name));

    public static void Frames(int count) => Engine.Run(count);
}
