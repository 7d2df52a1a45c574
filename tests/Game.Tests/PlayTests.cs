// Playing a level to its end (issue 8).
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays arcade levels of World1 through the Play helpers: each test starts a level with a fixed
/// Random seed, so the same items, treasures and crystals appear on every run. It then acts as the
/// player and asserts on the game model, the HUD panels and saved data. Turn and TapItem are the
/// input layer: they aim the camera at a world point and tap the screen centre. Next turns the
/// model's next item to find into the view the scene built for it, so taps always aim at what the
/// model expects.
/// </summary>
public class PlayTests
{
    /// <summary>The player turns to look at the point, as the look joystick would turn it (in arcade it
    /// looks out from the centre of the sphere it turns on).</summary>
    static void Turn(Vector3 point)
    {
        var controller = Object.FindObjectOfType<PlayerCharacterController>();
        var rotator = controller.GetComponent<TurnedAroundSphere>();
        // In arcade the TurnedAroundSphere is enabled, and the direction is taken from the
        // sphere's centre rather than from the camera. For example, a point due east of the centre
        // makes the camera face east even when the camera stands off the centre.
        var from = rotator.enabled ? rotator.SphereCenter.position : controller.cam.transform.position;
        controller.cam.transform.rotation = Quaternion.LookRotation(point - from);
        // MouseLook.Init records the current rotations as its targets, so the look controller
        // carries on from the rotation just set and does not turn the camera back on the next
        // frame.
        controller.mouseLook.Init(controller.transform, controller.cam.transform);
        // One frame lets the new rotation take effect before the caller taps or waits.
        Play.Frames(1);
    }

    /// <summary>The player turns to the item and taps it in the middle of the screen.</summary>
    static void TapItem(ItemView item)
    {
        Turn(item.transform.position);
        // After Turn, the item lies on the line through the screen centre, so a tap there hits it.
        Commands.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Play.Frames(1);
    }

    /// <summary>
    /// NextFoundedItem moves on after each correct find, so Next is called again for every tap
    /// rather than cached.
    /// </summary>
    static ItemView Next(App app) => app.view.Game.Scene.InstantiatedByModel(app.model.Game.Status.NextFoundedItem);

    [Fact]
    public void TappingTheItemsInOrderPaysCoinsMovesTheHudAndThePointerOnAndTheLastOneWins()
    {
        var app = Play.Level("ArcadePage/Card1", seed: 1); // with a coin and a crystal hidden
        var status = app.model.Game.Status;
        var hud = Play.Panel<MainHUDPanel>();
        var coins = app.model.Data.Currency.GetCoins();
        // An alphabet item other than the next one: tapping it must neither pay coins nor advance
        // the order.
        var other = Object.FindObjectsOfType<ItemView>().First(i => i != Next(app) && i.ObjectType == ItemType.Alphabet);
        TapItem(other);
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());
        Assert.Same(status.ChallengeItems[0], status.NextFoundedItem);

        TapItem(Next(app));
        Assert.True(app.model.Data.Currency.GetCoins() > coins);
        Assert.Same(status.ChallengeItems[1], status.NextFoundedItem);
        // FoundText counts the items still to find, so after the first of N it reads N-1.
        Assert.Equal((status.ChallengeItems.Count - 1).ToString(), hud.ItemsPanel.FoundText.text);
        var spot = Object.FindObjectOfType<TargetSpot>();
        Assert.Same(Next(app).transform, spot.CurrentTarget);
        // With the next item behind the player on the right, the pointer's spot is on the right.
        var centre = Object.FindObjectOfType<TurnedAroundSphere>().SphereCenter.position;
        // The centre-to-item offset is flattened onto the ground and rotated -135° about the
        // vertical. For an item due north (+z), the player ends up facing toward -x,-z, with the
        // item 135° round to the right.
        Turn(centre + Quaternion.Euler(0, -135, 0) * Vector3.ProjectOnPlane(Next(app).transform.position - centre, Vector3.up));
        spot.Show();
        // Two frames let the spot place itself before its x is read.
        Play.Frames(2);
        Assert.True(spot.SpotTransform.anchoredPosition.x > 0);
        spot.Hide();
        // Each treasure is looked at for 4 s before the tap, since a treasure only shows after
        // being looked at for a while.
        foreach (var treasure in Object.FindObjectsOfType<GameTreasureItemView>())
        {
            Turn(treasure.transform.position);
            Commands.Wait(4);
            TapItem(treasure);
        }
        // The loop is bounded by the item count and stops as soon as the level ends.
        for (int i = 0; i < status.ChallengeItems.Count && app.model.Game.IsPlaying; i++)
            TapItem(Next(app));
        Assert.Equal(GameResult.Win, status.CurrentResult.Result);
        Assert.Equal(status.ChallengeItems.Count, status.FoundedItems.Count);

        // The coins and crystals collected on the way have flown to the HUD's counters; then the victory's scales run.
        var victory = Play.Panel<VictoryResultPanel>();
        // The wheel button shows only once the scales have finished, so this also waits out the
        // coin and crystal flights.
        Assert.True(Engine.RunUntil(() => victory.WheelBtnElement.isVisible, 1800));
        Assert.Equal("0", victory.ScalesAnimation.TimerText.text);
        // The HUD coin counter stops short of the purse by exactly this level's TotalCoins.
        Assert.Equal(app.model.Data.Currency.GetCoins() - status.CurrentResult.TotalCoins, hud.CoinsWidget.CoinsText.CurrentValue);
        foreach (var type in new[] { CrystalTypes.Red, CrystalTypes.Blue, CrystalTypes.Green })
            Assert.Equal(app.model.Data.Currency.GetCristals(type), hud.CrystalsPanelAll.GetCrystalsCount(type));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AWinUnlocksTheNextLevelPaysTheCoinsOverTheBestShowsTheScalesAndNextStartsThatLevel()
    {
        var app = Play.Level("ArcadePage/Card1");
        var progress = app.model.Data.GameProgress;
        var coins = app.model.Data.Currency.GetCoins();
        // The W+G key chord wins the level at once, as the next asserts show.
        Assert.Null(Commands.Key("W+G"));
        var result = app.model.Game.Status.CurrentResult;
        Assert.Equal(GameResult.Win, result.Result);
        Assert.Equal(coins + result.TotalCoins, app.model.Data.Currency.GetCoins());
        // On the first win of level 1, the stored best prize equals this win's coins.
        Assert.Equal(result.TotalCoins, progress.GetPrize(GameModeModel.Code.Arcade, Locations.World1, 1).coins);
        Assert.True(progress.IsDifficultyUnlocked(GameModeModel.Code.Arcade, Locations.World1, 2));
        // Game time stands still from the win on.
        Assert.Equal(0f, Time.timeScale);

        var victory = Play.Panel<VictoryResultPanel>();
        Assert.True(Engine.RunUntil(() => victory.isVisible, 600));
        Assert.Equal("LEVEL 1", victory.TitleText.text);
        Assert.True(Engine.RunUntil(() => victory.WheelBtnElement.isVisible, 1200));
        Assert.Equal(result.TotalCoins.ToString(), victory.ScalesAnimation.CoinsCountText.text);
        Assert.Equal("0", victory.ScalesAnimation.TimerText.text);

        Play.Click("Victory/Next");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        // Next starts difficulty 2, the level the win has just unlocked.
        Assert.Equal(2, app.model.Game.Status.Difficulty.Number);
        Assert.False(victory.isVisible);
    }

    [Fact]
    public void WhenTheTimeRunsOutTheGameIsLostAndTheLosingPanelRestartsOrQuitsToTheMainMenu()
    {
        var app = Play.Level("ArcadePage/Card1");
        var timer = Play.Panel<MainHUDPanel>().TimerView;
        var total = app.model.Game.Timer.TotalTime;
        // The total is the configured time per item times the item count; for example, 10 s per
        // item and 6 items give 60 s.
        Assert.Equal(app.model.Data.Configuration.Time.GetTimerTimeByObject(app.model.Game.Status.Location, GameModeModel.Code.Arcade,
            app.model.Game.Status.Difficulty) * app.model.Game.Status.ItemsCount, total);
        Commands.Wait(10);
        // The timer shows the seconds left rounded up, so 49.3 s left reads "50".
        Assert.Equal(Mathf.CeilToInt(app.model.Game.Timer.CurrentTimerTime).ToString(), timer.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Empty(timer.Effects.GetComponentsInChildren<ParticleSystem>()); // its burn's flames stay hidden
        Assert.InRange(app.model.Game.Timer.CurrentTimerTime, total - 12, total - 10);
        // Waiting the full total after 10 s have already gone is sure to run the clock out.
        Commands.Wait(total);
        Assert.Equal(GameResult.Lose, app.model.Game.Status.CurrentResult.Result);
        var losing = Play.Panel<LosingResultPanel>();
        Assert.True(losing.isVisible);

        Play.Click("Losing/Restart");
        // Restart asks for confirmation, and Apply gives it.
        Play.Click("Restart/Apply");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        Assert.False(losing.isVisible);
        Commands.Wait(4);
        // Once the restarted level's 4 s countdown is over, time runs at normal speed again.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTheTimeResumeGoesOnRestartStartsTheLevelAgainAndQuitReturnsToTheMainMenu()
    {
        var app = Play.Level("ArcadePage/Card1");
        Play.Click("Pause");
        var pause = Play.Panel<UIPausePanel>();
        Assert.True(pause.isVisible);
        Assert.True(app.model.Game.isPaused);
        Assert.Equal(0f, Time.timeScale);
        var left = app.model.Game.Timer.CurrentTimerTime;
        Commands.Wait(2);
        // With timeScale at 0, the countdown does not move during the 2 s wait.
        Assert.Equal(left, app.model.Game.Timer.CurrentTimerTime);
        Play.Click("Resume");
        Commands.Wait(1);
        Assert.False(pause.isVisible);
        Assert.True(app.model.Game.Timer.CurrentTimerTime < left);

        var status = app.model.Game.Status;
        Play.Click("Pause");
        Play.Click("PauseMenu/Restart");
        Play.Click("Restart/Apply");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        // Restart builds a new Status, and the abandoned round's result stays None, neither a win
        // nor a loss.
        Assert.NotSame(status, app.model.Game.Status);
        Assert.Equal(GameResult.None, status.CurrentResult.Result);
        Commands.Wait(4);
        Assert.Equal(1f, Time.timeScale);

        Play.Click("Pause");
        Play.Click("PauseMenu/Exit");
        Play.Click("Quit/Apply");
        Assert.True(Engine.RunUntil(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible, 300));
        // Quitting clears the game status and unloads the HUD scene.
        Assert.Null(app.model.Game.Status);
        Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName(GameHost.HudScene).isLoaded);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AHiddenTreasureShowsWhenThePlayerLooksAtItLetsATapOnTheLanternThroughAndATapCollectsItForGood()
    {
        // Seed 8 gives a level with a treasure near the lantern.
        var app = Play.Level("ArcadePage/Card1", seed: 8);
        var lantern = GameObject.Find("Lantern").transform;
        var coin = Object.FindObjectsOfType<GameTreasureItemView>().OrderBy(t => Vector3.Distance(t.transform.position, lantern.position)).First();
        var currency = app.model.Data.Currency;
        // Coins and the three crystal kinds are summed, so one assertion covers whichever kind the
        // treasure turns out to be.
        System.Func<int> wealth = () => currency.GetCoins() + currency.GetCristals(CrystalTypes.Red)
            + currency.GetCristals(CrystalTypes.Blue) + currency.GetCristals(CrystalTypes.Green);
        Assert.False(coin.isVisible);
        // Looking 20 units above the treasure for 4 s does not reveal it; only looking straight at
        // it does.
        Turn(coin.transform.position + Vector3.up * 20);
        Commands.Wait(4);
        Assert.False(coin.isVisible);
        Turn(coin.transform.position);
        Commands.Wait(4);
        Assert.True(coin.isVisible);
        Turn(lantern.position); // the treasure's shape stands round the lantern
        // Tap returns null when something was hit; the lantern's light coming on shows the tap
        // went through the treasure's shape.
        Assert.Null(Commands.Tap("Lantern"));
        Commands.Wait(0.1f);
        Assert.True(lantern.Find("Light").gameObject.activeSelf);

        var before = wealth();
        TapItem(coin);
        // A coin treasure pays 10, and any other treasure pays 1.
        Assert.Equal(before + (coin is CoinItemView ? 10 : 1), wealth());
        Assert.False(coin.cachedCollider.enabled);
        var treasures = app.model.Data.Treasures.GetDifficultyTreasuresData(GameModeModel.Code.Arcade, Locations.World1, 1);
        Assert.DoesNotContain(coin.PointId, treasures.GetNotFoundedPoints().Select(p => p.id));
        var left = treasures.GetNotFoundedPoints().Select(p => p.id).ToList();

        Play.Click("Pause");
        Play.Click("PauseMenu/Restart");
        Play.Click("Restart/Apply");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying, 300));
        // After the restart, the treasure points placed again are exactly the points still
        // unfound, so the collected one does not come back.
        Assert.Equal(left.OrderBy(i => i), Object.FindObjectsOfType<GameTreasureItemView>().Where(t => t != coin).Select(t => t.PointId).OrderBy(i => i));
    }

    [Fact]
    public void ACrystalThatAppearsWhereAnItemWasFoundIsCollectedWithoutMarkingAHiddenTreasureFound()
    {
        var app = Play.ToLevels();
        // The level's hidden treasures, one of them at point 0 (as Random may draw it).
        var treasures = app.model.Data.Treasures.GetDifficultyTreasuresData(GameModeModel.Code.Arcade, Locations.World1, 1);
        // Point 0's id is set, so a crystal spawned at a found item's point 0 would share its id
        // with this treasure.
        treasures.points[0].id = 0;
        // The seed is set just before the card is clicked, because the level is drawn at that
        // click.
        Random.InitState(4); // a level where a found item's point brings a crystal
        Play.Click("ArcadePage/Card1");
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying && app.view.Game.Player.gameObject.activeSelf, 300));
        Commands.Wait(4);

        CrystalItemView crystal = null;
        // Each correct tap is followed by 11 s of waiting for a crystal that was not spawned at
        // the start. The loop ends either when one shows up or when the level ends.
        while (crystal == null && app.model.Game.IsPlaying)
        {
            TapItem(Next(app));
            Commands.Wait(11);
            crystal = Object.FindObjectsOfType<CrystalItemView>().FirstOrDefault(c => !c.SpawnedOnStart);
        }
        Assert.NotNull(crystal);
        var currency = app.model.Data.Currency;
        var crystals = currency.GetCristals(crystal.Type);
        Turn(crystal.transform.position);
        Commands.Wait(2);
        TapItem(crystal);
        Assert.Equal(crystals + 1, currency.GetCristals(crystal.Type));
        // Collecting that crystal leaves treasure point 0 still unfound.
        Assert.Contains(0, treasures.GetNotFoundedPoints().Select(p => p.id));
    }

    [Fact]
    public void KeepingTheNextItemInSightForASecondPicksItEvenBelowTheStart()
    {
        var app = Play.Level("ArcadePage/Card1", seed: 1); // its items lie below the start
        var status = app.model.Game.Status;
        var item = Next(app);
        Turn(item.transform.position);
        // Half a second in view is not enough to pick the item; the extra second makes it.
        Commands.Wait(0.5f);
        Assert.Empty(status.FoundedItems);
        Commands.Wait(1);
        Assert.Equal(new[] { item.Name }, status.FoundedItems.Select(i => i.GetIdentifier()));
        // Each remaining item is held in view for 1.5 s until the level ends.
        while (app.model.Game.IsPlaying)
        {
            item = Next(app);
            Turn(item.transform.position);
            Commands.Wait(1.5f);
            Assert.Contains(item.Name, status.FoundedItems.Select(i => i.GetIdentifier()));
        }
    }
}
