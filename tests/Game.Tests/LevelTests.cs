// Choosing a world, an item set and a level, unlocking them, and loading the level (issue 7).
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    static void Wait(float seconds) => Commands.Wait(seconds);

    /// <summary>From the main menu to the levels of World1 with the alphabet.</summary>
    static App ToLevels()
    {
        var app = Play.Start();
        Play.Click("Game");
        Play.Click("World1/Buttons/Play");
        Wait(0.5f);
        Play.Click("Alphabet/Buttons/Play");
        Wait(0.5f);
        Assert.True(Play.Panel<LevelsMenuPanel>().isVisible);
        return app;
    }

    [Fact]
    public void ALevelLoadsItsLocationAndHudSpawnsTheChallengeAndStartsTheGame()
    {
        var app = ToLevels();
        Play.Click("QuestPage/Card2");
        Wait(1);
        Assert.Null(app.model.Game.Status);

        Play.Click("ArcadePage/Card1");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        Assert.False(SceneManager.GetSceneByName(UIScene.Name).isLoaded);
        Assert.True(SceneManager.GetSceneByName(GameHost.HudScene).isLoaded);
        Assert.True(SceneManager.GetSceneByName(GameHost.LocationScene(GameModeModel.Code.Arcade, Locations.World1)).isLoaded);
        var status = app.model.Game.Status;
        Assert.Equal(GameModeModel.Code.Arcade, status.GameMode.code);
        Assert.Equal(ItemType.Alphabet, status.Items.code);
        Assert.Equal(1, status.Difficulty.Number);
        Assert.IsType<ArcadeLocation>(status.Location.SceneObject);
        Assert.Equal(1f, app.view.Game.Scene.LoadingProgress);
        Assert.True(RenderSettings.fog);
        Assert.False(app.model.Game.Timer.IsStopped);
        Assert.True(Engine.RunUntil(() => !app.controller.Panels.PreloadPanel.PanelWidget.isVisible, 100));
    }
}
