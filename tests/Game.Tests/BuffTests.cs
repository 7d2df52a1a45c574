// Power-ups (issue "Power-ups: use a buff in a level, upgrade a buff").
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share Play, Commands and Engine. A Click, Tap or Drag that is asserted null is one the
/// helper carried out, and RunUntil's result is asserted so that a wait that runs out fails the
/// test where it happened.
/// </summary>
public class BuffTests
{
    /// <summary>
    /// Every duration below is a wait in game time, in seconds.
    /// </summary>
    static void Wait(float seconds) => Commands.Wait(seconds);

    /// <summary>The first quest level of World1, until the dragon's buffs are available.</summary>
    static App Level()
    {
        // Loads the first quest card. It then runs the engine until every buff of the selected
        // dragon reports CanExecute, with 5000 as the limit, so later clicks never land on a buff
        // that is still locked or cooling down.
        var app = Play.Level("QuestPage/Card1");
        Assert.True(Engine.RunUntil(() => app.model.Game.Dragons.SelectedDragon.Resource.GetBuffObjects().All(p => p.CanExecute()), 5000));
        return app;
    }

    /// <summary>
    /// Builds the effect's path under the PowerUps view from the id on both sides, as
    /// "&lt;id&gt;View/&lt;id&gt;Effect". Transform.Find returns null when nothing matches, so the
    /// .gameObject access throws if a view is renamed.
    /// </summary>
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
        // Taken after the blue crystals are zeroed. It is the baseline for both the refused click
        // and the paid one.
        var coins = currency.GetCoins();
        Play.Click("Buffs/Timer");
        Assert.False(timer.IsActive);
        Assert.Equal(coins, currency.GetCoins());
        Assert.True(hud.NotEnoughCrystalsWidget.isVisible);
        // The warning is expected to hide by itself within 2.5 s.
        Wait(2.5f);
        Assert.False(hud.NotEnoughCrystalsWidget.isVisible);

        // With 3 blue crystals the same click succeeds. It costs 10 coins and one crystal, so 3
        // becomes 2, and the button turns non-interactable while the buff runs.
        app.controller.Data.Currency.AddCrystals(CrystalTypes.Blue, 3);
        Play.Click("Buffs/Timer");
        Assert.True(timer.IsActive);
        Assert.Equal(coins - 10, currency.GetCoins());
        Assert.Equal(2, currency.GetCristals(CrystalTypes.Blue));
        Assert.True(Effect(app, PowerUpId.Timer).activeSelf);
        Assert.False(button.interactable);
        // The Timer buff freezes the level timer, so its value after 5 s must equal the value at
        // activation.
        var time = app.model.Game.Timer.CurrentTimerTime;
        Wait(5);
        Assert.Equal(time, app.model.Game.Timer.CurrentTimerTime);
        // 5 + 5.5 = 10.5 s is past the 10 s duration the upgrade test shows as "Old: 10". The buff
        // is off and its effect hidden, but it cannot run again yet, and the level timer has moved
        // on.
        Wait(5.5f);
        Assert.False(timer.IsActive);
        Assert.False(timer.CanExecute());
        Assert.False(Effect(app, PowerUpId.Timer).activeSelf);
        Assert.True(app.model.Game.Timer.CurrentTimerTime < time);
        // After 30 more seconds the cooldown has passed: the buff can run again and its button is
        // interactable.
        Wait(30);
        Assert.True(timer.CanExecute());
        Assert.True(button.interactable);
    }

    [Fact]
    public void EachBuffActsOnTheGameWhileItRuns()
    {
        var app = Level();
        var game = app.model.Game;
        // Starts five buffs through the controller without paying, so only their effects on the
        // game are checked.
        foreach (var id in new[] { PowerUpId.Speed, PowerUpId.Double, PowerUpId.Hide, PowerUpId.Treasures, PowerUpId.Objects })
            app.controller.PowerUps.ExecutePowerUp(id);
        // The trash views, treasure views, burn effect and camera are collected once, and the same
        // objects are checked both while the buffs run and after.
        var trash = UnityEngine.Object.FindObjectsOfType<TrashItemView>();
        var treasures = UnityEngine.Object.FindObjectsOfType<GameTreasureItemView>();
        var burn = Play.Panel<MainHUDPanel>().ItemsPanel.GetComponentInChildren<UIItemCell>().BurnEffect.gameObject;
        var sight = app.view.Game.Player.PlayerCamera;
        var treasuresLayer = LayerMask.NameToLayer("Treasures");
        // After 2.5 s all buffs are running. Speed is 1.5, the score multiplier is 2, trash is
        // hidden and treasures are shown, the Treasures layer is culled at 10, and the first item
        // cell burns.
        Wait(2.5f);
        Assert.Equal(1.5f, game.Player.speedMultiplier);
        Assert.Equal(2f, game.Status.Multiplier);
        Assert.NotEmpty(trash);
        Assert.All(trash, t => Assert.False(t.isVisible));
        Assert.NotEmpty(treasures);
        Assert.All(treasures, t => Assert.True(t.isVisible));
        Assert.Equal(10f, sight.layerCullDistances[treasuresLayer]);
        Assert.True(burn.activeSelf);
        // 2.5 + 8 = 10.5 s is past the duration, so each effect is undone. The asserts on 265 and
        // 266 check that the Treasures cull distance returns to ItemsVisibleDistance, which must
        // itself differ from 10 for that check to prove anything.
        Wait(8);
        Assert.Equal(1f, game.Player.speedMultiplier);
        Assert.Equal(1f, game.Status.Multiplier);
        Assert.All(trash, t => Assert.True(t.isVisible));
        Assert.All(treasures, t => Assert.False(t.isVisible));
        Assert.NotEqual(10f, game.Player.ItemsVisibleDistance);
        Assert.Equal(game.Player.ItemsVisibleDistance, sight.layerCullDistances[treasuresLayer]);
        Assert.False(burn.activeSelf);
    }

    [Fact]
    public void ABuffIsUpgradedInTheDragonsMenuWhenItCanBePaid()
    {
        var app = Play.Start();
        var upgrades = new System.Collections.Generic.List<int>();
        // Collects the factor of every OnDragonUpgraded event. One upgrade must raise exactly one
        // event, with factor 1.
        app.model.Game.Dragons.OnDragonUpgraded += (dragon, factor) => upgrades.Add(factor);
        Play.Click("Cave");
        // Waits up to 300 for the cave HUD to show and the preload panel to hide, so the Altar tap
        // reaches the scene.
        Assert.True(Engine.RunUntil(() => Play.Panel<CaveHudPanel>() != null && Play.Panel<CaveHudPanel>().isVisible
            && !app.controller.Panels.PreloadPanel.PanelWidget.isVisible, 300));
        Assert.Null(Commands.Tap("Altar"));
        Wait(1);
        Play.Click("ContentCategory/Dragons");
        Wait(1);
        Play.Click("Buffs/Timer/Upgrade");
        Wait(0.5f);
        var widget = Play.Panel<DragonsMenuPanel>().BuffUpgradeWidget;
        Assert.True(widget.IsShowing);
        // The screen text shows upgrade 0 to 1 of the Timer: duration 10 becomes 11, the new
        // cooldown is 28, and the price is 100 coins.
        var screen = Commands.Screen();
        Assert.Contains("BuffUpgrade/Stats/Duration/Old: 10", screen);
        Assert.Contains("BuffUpgrade/Stats/Duration/New: 11", screen);
        Assert.Contains("BuffUpgrade/Stats/Cooldown/New: 28", screen);
        Assert.Contains("BuffUpgrade/Price/Coins/Count: 100", screen);

        // Applying spends all 100 coins, leaving 0. It raises the saved upgrade to 1, writes the
        // buffs' GetValue string to PlayerPrefs "BUFFS_DATA", sets the power-up to 11 s duration
        // and 28 s cooldown, and closes the widget.
        Play.Click("BuffUpgrade/Apply");
        var timer = app.model.Game.PowerUps.GetById(PowerUpId.Timer);
        Assert.Equal(1, app.model.Data.Buffs.GetBuffData(PowerUpId.Timer).upgrade);
        Assert.Equal(0, app.model.Data.Currency.GetCoins());
        Assert.Equal(app.model.Data.Buffs.GetValue(), PlayerPrefs.GetString("BUFFS_DATA"));
        Assert.Equal((11f, 28f), (timer.Duration, timer.CooldownTime));
        Assert.Equal(new[] { 1 }, upgrades);
        Assert.False(widget.IsShowing);

        // Without the money the dialog stays and nothing changes.
        Wait(0.5f);
        Play.Click("Buffs/Timer/Upgrade");
        Wait(0.5f);
        Play.Click("BuffUpgrade/Apply");
        // The second apply has 0 coins for the next price, so the level stays 1, the duration
        // stays 11, and the widget stays open.
        Assert.Equal(1, app.model.Data.Buffs.GetBuffData(PowerUpId.Timer).upgrade);
        Assert.Equal(11f, timer.Duration);
        Assert.True(widget.IsShowing);
    }

    [Fact]
    public void AnUpgradePastTheTopLevelChangesNothing()
    {
        var app = Play.Start();
        app.controller.Data.Currency.AddCoins(2000);
        for (int i = 0; i < 5; i++)
            app.controller.Data.PowerUps.UpdatePowerUp(PowerUpId.Speed);
        var coins = app.model.Data.Currency.GetCoins();
        Assert.Equal(100 + 2000 - 1500, coins);
        // A sixth upgrade past level 5 throws ArgumentException. It charges nothing, and the Speed
        // multiplier stays at the top value of 2 (1.5 at level 0, as the other test shows).
        Assert.Throws<ArgumentException>(() => app.controller.Data.PowerUps.UpdatePowerUp(PowerUpId.Speed));
        Assert.Equal(5, app.model.Data.Buffs.GetBuffData(PowerUpId.Speed).upgrade);
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());
        Assert.Equal(2f, app.model.Game.PowerUps.GetPowerUp<MoveSpeedPowerUp>().Multiplier);
    }
}
