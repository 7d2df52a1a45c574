// Power-ups (issue "Power-ups: use a buff in a level, upgrade a buff").
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class BuffTests
{
    static void Wait(float seconds) => Commands.Wait(seconds);

    /// <summary>From the main menu into the first quest level of World1, until the dragon's buffs have cooled down from the start.</summary>
    static App Level()
    {
        var app = Play.Start();
        Play.Click("Game");
        Play.Click("World1/Buttons/Play");
        Wait(0.5f);
        Play.Click("Alphabet/Buttons/Play");
        Wait(0.5f);
        Play.Click("QuestPage/Card1");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        Assert.True(Engine.RunUntil(() => app.model.Game.Dragons.SelectedDragon.Resource.GetBuffObjects().All(p => p.CanExecute()), 5000));
        return app;
    }

    static GameObject Effect(App app, PowerUpId id) => app.view.Game.PowerUps.transform.Find(id + "View/" + id + "Effect").gameObject;

    [Fact]
    public void ABuffIsUsedWhenPaidRunsForItsDurationThenCoolsDownAndBecomesAvailable()
    {
        var app = Level();
        var currency = app.model.Data.Currency;
        var timer = app.model.Game.PowerUps.GetById(PowerUpId.Timer);
        var hud = Play.Panel<MainHUDPanel>();
        var button = hud.BuffsView.Buttons.Single(b => b.BuffCode == PowerUpId.Timer).GetComponent<UnityEngine.UI.Button>();

        // Without the crystals nothing is spent and the HUD says so.
        app.controller.Data.Currency.SpendCrystals(CrystalTypes.Blue, currency.GetCristals(CrystalTypes.Blue));
        var coins = currency.GetCoins();
        Play.Click("Buffs/Timer");
        Assert.False(timer.IsActive);
        Assert.Equal(coins, currency.GetCoins());
        Assert.True(hud.NotEnoughCrystalsWidget.isVisible);
        Wait(2.5f);
        Assert.False(hud.NotEnoughCrystalsWidget.isVisible);

        app.controller.Data.Currency.AddCrystals(CrystalTypes.Blue, 3);
        Play.Click("Buffs/Timer");
        Assert.True(timer.IsActive);
        Assert.Equal(coins - 10, currency.GetCoins());
        Assert.Equal(2, currency.GetCristals(CrystalTypes.Blue));
        Assert.True(Effect(app, PowerUpId.Timer).activeSelf);
        Assert.False(button.interactable);
        var time = app.model.Game.Timer.CurrentTimerTime;
        Wait(5);
        Assert.Equal(time, app.model.Game.Timer.CurrentTimerTime);
        Wait(5.5f);
        Assert.False(timer.IsActive);
        Assert.False(timer.CanExecute());
        Assert.False(Effect(app, PowerUpId.Timer).activeSelf);
        Assert.True(app.model.Game.Timer.CurrentTimerTime < time);
        Wait(30);
        Assert.True(timer.CanExecute());
        Assert.True(button.interactable);
    }
}
