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
        Random.InitState(1); // each test's world plays the same
        var app = GameHost.Start();
        Assert.True(Engine.RunUntil(() => Panel<MainMenuPanel>() != null && Panel<MainMenuPanel>().isVisible, 300));
        return app;
    }

    public static T Panel<T>() where T : PanelView => Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();

    /// <summary>Clicks the active button of that name, as a touch on it would.</summary>
    public static void Click(string name) => Assert.Null(Commands.Click(name));

    public static void Frames(int count) => Engine.Run(count);

    /// <summary>Clicks each button in turn, as a player waiting for each panel to come.</summary>
    public static void Go(params string[] buttons)
    {
        foreach (var button in buttons)
        {
            Click(button);
            Commands.Wait(1);
        }
    }

    /// <summary>From the main menu to the levels of World1 with the alphabet.</summary>
    public static App ToLevels(bool freshPrefs = true)
    {
        var app = Start(freshPrefs);
        Click("Game");
        Click("World1/Buttons/Play");
        Commands.Wait(0.5f);
        Click("Alphabet/Buttons/Play");
        Commands.Wait(0.5f);
        Assert.True(Panel<LevelsMenuPanel>().isVisible);
        return app;
    }

    /// <summary>The level of that card started and its countdown over; a first quest level's tutorial
    /// tooltip is tapped away. The seed fixes the level; the default one's has hidden treasures and its items above the water.</summary>
    public static App Level(string card, bool freshPrefs = true, int seed = 2)
    {
        var app = ToLevels(freshPrefs);
        Random.InitState(seed);
        Click(card);
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying && app.view.Game.Player.gameObject.activeSelf, 300));
        Commands.Wait(4);
        for (int i = 0; i < 2 && Commands.Click("TutorialScreen") == null; i++) Commands.Wait(0.5f);
        return app;
    }

    /// <summary>Into the cave, its HUD shown.</summary>
    public static App EnterCave(App app)
    {
        Click("Cave");
        Assert.True(Engine.RunUntil(() => Panel<CaveHudPanel>() != null && Panel<CaveHudPanel>().isVisible
            && !app.controller.Panels.PreloadPanel.PanelWidget.isVisible, 300));
        return app;
    }
}
