// Choosing a world, an item set and a level, unlocking them, and loading the level (issue 7).
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    static void Wait(float seconds) => Commands.Wait(seconds);

    [Fact]
    public void ALockedWorldIsBoughtOnlyWhenItCanBePaidAndAnUnlockedWorldLeadsToTheItemSets()
    {
        var app = Play.Start();
        var coins = app.model.Data.Currency.GetCoins();
        Play.Click("Game");
        // The left swipe scrolls the worlds to World2; the wait lets the scroll settle before the
        // click.
        Commands.Swipe(new Vector2(600, 300), new Vector2(100, 300));
        Wait(0.5f);
        // The starting coins don't cover World2, so the unlock leaves it locked and the balance
        // unchanged.
        Play.Click("World2/Buttons/Unlock");
        Assert.False(app.model.Data.GameProgress.IsLocationUnlocked(Locations.World2));
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());

        // With 200 added the unlock succeeds and the balance returns to its earlier value, so
        // World2 cost exactly 200; the progress saved under GAME_PROGRESS matches the model.
        app.controller.Data.Currency.AddCoins(200);
        Play.Click("World2/Buttons/Unlock");
        Assert.True(app.model.Data.GameProgress.IsLocationUnlocked(Locations.World2));
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());
        Assert.Equal(app.model.Data.GameProgress.GetValue(), PlayerPrefs.GetString(DataModel.GAME_PROGRESS));
        Wait(1);
        Play.Click("World2/Buttons/Play");
        Wait(0.6f);
        Assert.True(Play.Panel<GameMenuPanel>().isVisible);
        Assert.Equal(Locations.World2, app.model.Game.Scene.Locations.CurrentLocation.Location);
    }

    [Fact]
    public void ALockedItemSetIsBoughtOnlyWhenItCanBePaidAndAnUnlockedSetLeadsToTheLevels()
    {
        var app = Play.Start();
        Play.Click("Game");
        Play.Click("World1/Buttons/Play");
        Wait(0.6f);
        // Two Next clicks, each given time to animate, reach the flowers set.
        Play.Click("Objects/Next");
        Wait(0.4f);
        Play.Click("Objects/Next");
        Wait(0.4f);
        Play.Click("Flowers/Buttons/Unlock");
        Assert.False(app.model.Data.GameProgress.IsObjectUnlock(ItemType.Flowers));

        app.controller.Data.Currency.AddCoins(200);
        var coins = app.model.Data.Currency.GetCoins();
        Play.Click("Flowers/Buttons/Unlock");
        Assert.True(app.model.Data.GameProgress.IsObjectUnlock(ItemType.Flowers));
        // The balance is read after the top-up, and the flowers set takes 250 of it.
        Assert.Equal(coins - 250, app.model.Data.Currency.GetCoins());
        Assert.Equal(app.model.Data.GameProgress.GetValue(), PlayerPrefs.GetString(DataModel.GAME_PROGRESS));
        Wait(1);
        Play.Click("Flowers/Buttons/Play");
        Wait(0.6f);
        Assert.Equal(ItemType.Flowers, app.model.Game.CurrentItemsModel.code);
        Assert.True(Play.Panel<LevelsMenuPanel>().isVisible);
    }

    [Fact]
    public void TheUnlockDialogBuysTheWorldItShowsWhenItCanBePaid()
    {
        var app = Play.Start();
        var world = app.model.Game.Scene.GetLocations(GameModeModel.Code.Quest).First(l => l.Location == Locations.World3);
        var dialog = Play.Panel<ConfirmMenuPanel>();
        // The confirm panel is shown, then given World3; Apply without enough coins leaves it
        // locked.
        app.controller.Panels.MoveOnToPanel<ConfirmMenuPanel>();
        dialog.Initialize(world);
        Play.Click("Confirm/Apply");
        Assert.False(world.IsUnlocked);

        app.controller.Data.Currency.AddCoins(400);
        var coins = app.model.Data.Currency.GetCoins();
        Play.Click("Confirm/Apply");
        Assert.True(world.IsUnlocked);
        // With 400 added, the unlock takes exactly 400.
        Assert.Equal(coins - 400, app.model.Data.Currency.GetCoins());
    }

    [Fact]
    public void ALevelLoadsItsLocationAndHudSpawnsTheChallengeAndStartsTheGame()
    {
        var app = Play.ToLevels();
        Play.Click("QuestPage/Card2");
        Wait(1);
        // Card2 on the quest page starts no game: Status is still null a second later.
        Assert.Null(app.model.Game.Status);

        // Back to the item sets and in again, twice: the level still loads once.
        Play.Go("Levels/Back", "Alphabet/Buttons/Play", "Levels/Back", "Alphabet/Buttons/Play");
        // Counting begins just before the card is clicked, so any extra load from the repeated
        // visits shows as more than one start.
        int starts = 0;
        app.model.Game.OnGameStartEvent += status => starts++;
        Play.Click("ArcadePage/Card1");
        // RunUntil steps the engine until the game plays, with a limit of 300; the assertion fails
        // if it gives up first.
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        Wait(1);
        Assert.Equal(1, starts);
        // The UI scene is unloaded while the HUD and the arcade World1 location scenes are loaded.
        Assert.False(SceneManager.GetSceneByName(UIScene.Name).isLoaded);
        Assert.True(SceneManager.GetSceneByName(GameHost.HudScene).isLoaded);
        Assert.True(SceneManager.GetSceneByName(GameHost.LocationScene(GameModeModel.Code.Arcade, Locations.World1)).isLoaded);
        var status = app.model.Game.Status;
        // The arcade page's first card gives the arcade mode, the alphabet set and difficulty 1,
        // with an ArcadeLocation as the location object.
        Assert.Equal(GameModeModel.Code.Arcade, status.GameMode.code);
        Assert.Equal(ItemType.Alphabet, status.Items.code);
        Assert.Equal(1, status.Difficulty.Number);
        Assert.IsType<ArcadeLocation>(status.Location.SceneObject);
        Assert.Equal(1f, app.view.Game.Scene.LoadingProgress);
        // The location's render settings apply: fog on and the World1 sky.
        Assert.True(RenderSettings.fog);
        Assert.Equal("World1 sky", RenderSettings.skybox.name);
        Assert.True(app.view.Game.Player.gameObject.activeSelf);
        Assert.False(app.model.Game.Timer.IsStopped);
        Assert.True(Engine.RunUntil(() => !app.controller.Panels.PreloadPanel.PanelWidget.isVisible, 100));
    }

    [Fact]
    public void TheCountdownPausesTheGameForThreeSecondsThenResumesAndShowsTheStartScreen()
    {
        var app = Play.ToLevels();
        Play.Click("ArcadePage/Card1");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        // Right after the start the countdown panel shows, the game is paused at time scale 0, and
        // the text reads 3, then 2 a second later.
        var timer = Play.Panel<StartTimerPanel>();
        Wait(0.1f);
        Assert.True(timer.isVisible);
        Assert.True(app.model.Game.isPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("3", timer.TimerView.TimerText.text);
        Wait(1);
        Assert.Equal("2", timer.TimerView.TimerText.text);
        // Three seconds in all end the countdown: the game resumes at time scale 1 and the start
        // screen replaces the timer panel.
        Wait(2);
        Assert.False(app.model.Game.isPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Panel<StartScreenPanel>().isVisible);
        Assert.False(timer.isVisible);
    }
}
