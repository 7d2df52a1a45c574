// The roulette after a win and the gallery of won items (issue "Roulette after a win, and the gallery of won items").
using System.Linq;
using DoozyUI;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the reward wheel offered after a win and the gallery of won items. Items lists one item
/// type from the game model. Rewards lists the identifiers of one reward kind among the non-empty
/// cells of a freshly drawn wheel. Spin wins a level with the W+G key, waits for the scales, opens
/// the wheel and starts it with the rewarded video marked ready. It returns the back button, whose
/// appearance marks the reward as paid. NextLevel presses a button and waits until the next level
/// is playing and its countdown is over.
/// </summary>
public class RouletteTests
{
    static IItemResource[] Items(App app, ItemType type) => app.model.Game.ItemsModelByType(type).GetItems().ToArray();

    [Fact]
    public void GalleriesShowEachSetsCardsWonInColourPageThroughTheSetsAndGiveAGiftForAWholeSet()
    {
        var app = Play.Start();
        var fruits = Items(app, ItemType.Fruits);
        // Only the third fruit is unlocked, so it is listed first and every other card is locked.
        app.controller.Data.Gallery.UnlockItem(fruits[2]);
        Play.Go("Gallery");
        var gallery = Play.Panel<GalleryMenuPanel>();
        Assert.True(gallery.isVisible);
        Assert.Equal("ALPHABET", gallery.ElementsHeader.text);
        var cards = gallery.FruitsAndVegs.Cards.OrderBy(c => c.transform.GetSiblingIndex()).ToList();
        Assert.Equal(fruits.Length, cards.Count);
        // Expected locks are false for card 0 and true for all the rest.
        Assert.Equal(cards.Select((c, i) => i > 0), cards.Select(c => c.IsLocked));
        Assert.Same(fruits[2], cards[0].View);
        // An unlocked card is drawn at full alpha and a locked card faded.
        Assert.Equal(1f, cards[0].ItemImage.material.color.a);
        Assert.True(cards[1].ItemImage.material.color.a < 1);
        Assert.False(gallery.Cars.gameObject.activeSelf);
        Play.Go("Gallery/Next");
        Assert.Equal("FRUITS", gallery.ElementsHeader.text);
        // A second Next does not page past FRUITS.
        Play.Go("Gallery/Next");
        Assert.Equal("FRUITS", gallery.ElementsHeader.text);

        // Unlocking the remaining fruits completes the set, which offers its gift in the cave.
        foreach (var fruit in fruits.Where(f => !app.model.Data.Gallery.IsItemUnlocked(f)))
            app.controller.Data.Gallery.UnlockItem(fruit);
        Play.Go("Gallery/Back", "Cave");
        var cave = Object.FindObjectOfType<CaveGalleryPanel>();
        Assert.Equal(1f, cave.Alphabet.ShowableText.alpha);
        Assert.True(cave.Gifts.QuestionGift.gameObject.activeSelf);
        Assert.True(cave.FruitsAndVegs.Cards.All(c => !c.IsLocked));
        Play.Go("NextSet");
        Assert.Equal(0f, cave.Alphabet.ShowableText.alpha);
        Assert.Equal(1f, cave.FruitsAndVegs.ShowableText.alpha);
        Assert.False(cave.Gifts.QuestionGift.gameObject.activeSelf);
        // Paging to the next set hides the question gift and shows only the fruits gift.
        Assert.Equal(new[] { ItemType.Fruits }, cave.Gifts.Gifts.Where(g => g.Gift.gameObject.activeSelf).Select(g => g.Type));
    }

    static string[] Rewards(App app, RewardResource.RewardType type) =>
        app.controller.Game.Roulette.CreateMixedSequence().Where(c => !c.IsEmpty && c.Data.Type == type).Select(c => c.Data.GetIdentifier()).OrderBy(i => i).ToArray();

    [Fact]
    public void TheWheelDrawsRewardsOfEachKindLeavingOutSkinsNotToBeWonAndFillsUpWithEmptyCells()
    {
        var app = Play.Start();
        var cells = app.controller.Game.Roulette.CreateMixedSequence();
        // Seven cells are made up of 2 empty cells, 2 distinct coin rewards, 2 distinct crystal
        // rewards and the one skin.
        Assert.Equal(7, cells.Count);
        Assert.Equal(2, cells.Count(c => c.IsEmpty));
        Assert.Equal(2, Rewards(app, RewardResource.RewardType.Coins).Distinct().Count());
        Assert.Equal(2, Rewards(app, RewardResource.RewardType.Crystals).Distinct().Count());
        Assert.Equal(new[] { "mouseskin2" }, Rewards(app, RewardResource.RewardType.Skin));

        app.controller.Data.Dragons.UnlockSkin("mouse_dragon", "mouse_skin_2");
        cells = app.controller.Game.Roulette.CreateMixedSequence();
        Assert.Equal(7, cells.Count);
        // Once the skin is owned, it is left out and its cell is filled with an empty one, giving
        // 3 empty cells.
        Assert.Equal(3, cells.Count(c => c.IsEmpty));
        Assert.Empty(Rewards(app, RewardResource.RewardType.Skin));
    }

    static int Crystals(App app) => new[] { CrystalTypes.Red, CrystalTypes.Blue, CrystalTypes.Green }.Sum(app.model.Data.Currency.GetCristals);

    /// <summary>
    /// The panel with the smallest absolute RelativePos is the one facing the pointer.
    /// </summary>
    static RouletteCellData Front(RouletteEngine wheel) => wheel.Panels.OrderBy(p => Mathf.Abs(p.RelativePos)).First().RouletteCellCached.Data;

    [Fact]
    public void AfterAWinTheWheelSpinsOnARewardedVideoStopsOnTheAimedCellAndItsRewardIsSaved()
    {
        var app = Play.Level("ArcadePage/Card1");
        Assert.Null(Commands.Key("W+G"));
        // The 20 s wait lets the victory scales finish before the wheel is opened.
        Commands.Wait(20);
        Play.Go("Victory/Wheel/Wheel");
        var roulette = Play.Panel<RouletteMenuPanel>();
        var wheel = roulette.Generator;
        Assert.True(roulette.isVisible);
        Assert.Equal(app.model.Data.Configuration.Roulette.ElementsCount, wheel.Panels.Count);
        // Its cells stand (half the wheel's 1000 less half a 200 cell) × the configured 1.5 from its axis.
        Assert.Equal(600f, wheel.Panels[0].transform.localPosition.magnitude, 1);
        var currency = app.model.Data.Currency;
        var coins = currency.GetCoins();
        Play.Go("Start");
        // After the first press, no active Start is left, and the wheel neither turned nor paid.
        Assert.Equal("nothing named Start", Commands.Click("Start"));
        Assert.Equal(0, wheel.RotateSpeed);
        Assert.Equal(coins, currency.GetCoins());

        Play.Go("Roulette/RouletteBack/Back", "Victory/Wheel/Wheel");
        app.model.Platform.Ads.AdMob.IsRewardableAdsReady = true;
        // With a video ready, pressing Start pays the video's reward coins at once.
        coins += app.model.Platform.Ads.GetRewardCoinsCount();
        var crystals = Crystals(app);
        Play.Click("Start");
        Assert.Equal(coins, currency.GetCoins());
        var back = roulette.transform.Find("RouletteBack").GetComponent<UIElement>();
        Assert.False(back.isVisible);
        // The wheel turns while game time stays stopped.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Engine.RunUntil(() => back.isVisible, 6000));

        Assert.Equal(0, wheel.RotateSpeed);
        var won = Front(wheel).Data;
        // Only the reward kind that was won adds to its counter; for any other kind the cast gives
        // null and adds 0.
        Assert.Equal(coins + ((won as CoinsRewardResource)?.Count ?? 0), currency.GetCoins());
        Assert.Equal(crystals + ((won as CrystalsRewardResource)?.Count ?? 0), Crystals(app));
        Assert.Equal(won is SkinRewardResource, app.model.Data.Dragons.IsSkinBought("mouse_dragon", "mouse_skin_2"));
        // The new coin count is saved in the CURRENCY_DATA pref.
        Assert.Contains(currency.GetCoins().ToString(), PlayerPrefs.GetString("CURRENCY_DATA"));
        // The victory panel offers the wheel once per win.
        Assert.False(Play.Panel<VictoryResultPanel>().WheelBtn.gameObject.activeSelf);
        Play.Go("Roulette/RouletteBack/Back");
        Assert.True(Play.Panel<VictoryResultPanel>().isVisible);
    }

    /// <summary>A win, its scales run, then the wheel spun on a rewarded video; gives the back button that shows once the reward is in.</summary>
    static UIElement Spin(App app)
    {
        Assert.Null(Commands.Key("W+G"));
        Commands.Wait(20);
        Play.Go("Victory/Wheel/Wheel");
        app.model.Platform.Ads.AdMob.IsRewardableAdsReady = true;
        Play.Click("Start");
        return Play.Panel<RouletteMenuPanel>().transform.Find("RouletteBack").GetComponent<UIElement>();
    }

    static void NextLevel(App app, string button)
    {
        Play.Go(button);
        Assert.True(Engine.RunUntil(() => app.model.Game.IsPlaying && app.view.Game.Player.gameObject.activeSelf, 300));
        Commands.Wait(4);
    }

    [Fact]
    public void TheWheelTurnsTheShortWayToItsAimAfterAPauseAndKeepsBrakingWhenItBrakesWhileSpeedingUp()
    {
        var app = Play.Level("ArcadePage/Card1", seed: 4);
        var wheel = Play.Panel<RouletteMenuPanel>().Generator;
        // The phone is away for two seconds as the wheel starts braking: it stops short, just below 360°,
        // and turns the short way (at 5° a second) to its aim.
        var back = Spin(app);
        // A negative acceleration means the wheel has started braking.
        Assert.True(Engine.RunUntil(() => wheel.RotateAcceleration < 0, 600));
        Engine.ApplicationPause(true);
        Commands.Wait(2);
        Engine.ApplicationPause(false);
        Assert.True(Engine.RunUntil(() => wheel.RotateSpeed == 0, 300));
        // Stopping above 300° means it came to rest just short of a full turn.
        Assert.True(wheel.transform.eulerAngles.y > 300);
        Assert.True(Engine.RunUntil(() => back.isVisible, 30 * 30));

        // With no idle laps the wheel starts braking while it still speeds up, keeps braking and comes to rest by its aim.
        Play.Go("Roulette/RouletteBack/Back");
        NextLevel(app, "Victory/Next");
        var roulette = app.model.Data.Configuration.Roulette.NewConfig.Roulette;
        var idle = roulette.IdleScrollsCount;
        // IdleScrollsCount is restored in finally, so a failing assert does not leave it at 0.
        roulette.IdleScrollsCount = 0;
        try
        {
            back = Spin(app);
            Assert.True(wheel.RotateSpeed > 0);
            Assert.True(Engine.RunUntil(() => wheel.RotateSpeed == 0, 600));
            var stop = wheel.transform.eulerAngles.y;
            Assert.True(Engine.RunUntil(() => back.isVisible, 300));
            // DeltaAngle handles the wrap round 360°: a stop at 355° and a rest at 3° differ by
            // 8°.
            Assert.True(Mathf.Abs(Mathf.DeltaAngle(stop, wheel.transform.eulerAngles.y)) < 10);
        }
        finally
        {
            roulette.IdleScrollsCount = idle;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheVictoryScalesCountTheTotalCoinsEachRoundAndOfferTheWheelWithoutANewBest()
    {
        var app = Play.Level("ArcadePage/Card1");
        var victory = Play.Panel<VictoryResultPanel>();
        var total = victory.ScalesAnimation.TotalCoinsWidget;
        Assert.Null(Commands.Key("W+G"));
        Assert.True(Engine.RunUntil(() => victory.WheelBtnElement.isVisible, 900));
        // The scales' total counts up to the purse.
        Assert.Equal(app.model.Data.Currency.GetCoins(), total.CoinsText.CurrentValue);
        // The total's count snapped once does not keep the next rounds' totals from counting up to the purse.
        victory.ForceStopCoinsAnimation();
        NextLevel(app, "Victory/Next");
        Assert.Null(Commands.Key("W+G"));
        Commands.Wait(6);
        Assert.True(Engine.RunUntil(() => victory.WheelBtnElement.isVisible, 900));
        Assert.Equal(app.model.Data.Currency.GetCoins(), total.CoinsText.CurrentValue);

        // The level again, slower: no new best, so the right jug does not pour, but the scales end and offer the wheel.
        Play.Go("Victory/Restart");
        NextLevel(app, "Restart/Apply");
        // The extra 5 s make this round slower than the best, so there is no new best.
        Commands.Wait(5);
        Assert.Null(Commands.Key("W+G"));
        Commands.Wait(6);
        Assert.True(Engine.RunUntil(() => victory.WheelBtnElement.isVisible, 900));
    }
}
