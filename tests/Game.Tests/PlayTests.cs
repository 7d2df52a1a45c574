// Playing a level to its end (issue 8).
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PlayTests
{
    readonly ITestOutputHelper _out;
    public PlayTests(ITestOutputHelper o) { _out = o; }

    /// <summary>From the main menu to the first arcade level of World1 with the alphabet, past the countdown.</summary>
    static App StartLevel(string card = "ArcadePage/Card1")
    {
        var app = Play.Start();
        Play.Click("Game");
        Play.Click("World1/Buttons/Play");
        Commands.Wait(0.5f);
        Play.Click("Alphabet/Buttons/Play");
        Commands.Wait(0.5f);
        Play.Click(card);
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        Commands.Wait(4);
        return app;
    }

    /// <summary>The player turns to the item (the camera looks at it) and taps it.</summary>
    static void TapItem(ItemView item)
    {
        Camera.main.transform.LookAt(item.transform.position);
        Assert.Null(Commands.Tap(item.name));
        Play.Frames(1);
    }

    static ItemView Next(App app) => app.view.Game.Scene.InstantiatedByModel(app.model.Game.Status.NextFoundedItem);

    [Fact]
    public void TappingTheItemsInOrderPaysCoinsMovesTheHudOnAndTheLastOneWins()
    {
        var app = StartLevel();
        var status = app.model.Game.Status;
        var hud = Play.Panel<MainHUDPanel>();
        var coins = app.model.Data.Currency.GetCoins();
        var other = Object.FindObjectsOfType<ItemView>().First(i => i != Next(app) && i.ObjectType == ItemType.Alphabet);
        TapItem(other);
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());
        Assert.Same(status.ChallengeItems[0], status.NextFoundedItem);

        TapItem(Next(app));
        Assert.True(app.model.Data.Currency.GetCoins() > coins);
        Assert.Same(status.ChallengeItems[1], status.NextFoundedItem);
        Assert.Equal((status.ChallengeItems.Count - 1).ToString(), hud.ItemsPanel.FoundText.text);
        while (app.model.Game.IsPlaying)
            TapItem(Next(app));
        Assert.Equal(GameResult.Win, status.CurrentResult.Result);
        Assert.Equal(status.ChallengeItems.Count, status.FoundedItems.Count);
    }
}
public class PlayProbe
{
    readonly ITestOutputHelper _out;
    public PlayProbe(ITestOutputHelper o) { _out = o; }
    [Fact]
    public void ProbeWin()
    {
        var app = Play.Start();
        Play.Click("Game");
        Play.Click("World1/Buttons/Play");
        Commands.Wait(0.5f);
        Play.Click("Alphabet/Buttons/Play");
        Commands.Wait(0.5f);
        Play.Click("ArcadePage/Card1");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        Commands.Wait(4);
        Commands.Key("W+G");
        Commands.Wait(8);
        _out.WriteLine(Commands.Screen());
        Commands.Wait(12);
        _out.WriteLine(Commands.Screen());
    }
}
