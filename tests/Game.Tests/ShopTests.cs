// Currency, shop, in-app purchases, ads, analytics and notifications (issue 11).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class ShopTests
{
    static UITopWidget Top => UnityEngine.Object.FindObjectOfType<UITopWidget>();

    /// <summary>The log lines written while the action runs (the analytics and ads stand-ins write there).</summary>
    static List<string> Logged(Action action)
    {
        // Only the message text is kept; stack traces and log types are dropped, so callers
        // compare plain strings.
        var logged = new List<string>();
        Application.LogCallback log = (message, stack, type) => logged.Add(message);
        Application.logMessageReceived += log;
        // The handler is removed in finally, so an action that throws does not leave it attached
        // to the logging of later tests.
        try { action(); }
        finally { Application.logMessageReceived -= log; }
        return logged;
    }

    static App StartInShop()
    {
        // Billing test state is cleared before the app starts, so the request and purchase records
        // checked below begin empty for each shop test.
        NPBinding.Billing.ResetForTest();
        var app = Play.Start();
        Play.Click("Shop");
        // Sixty frames let the shop panel finish showing before its visibility is asserted.
        Play.Frames(60);
        Assert.True(Play.Panel<ShopMenuPanel>().isVisible);
        return app;
    }

    [Fact]
    public void TopBarShowsTheHeldCurrencyFromTheFirstScreenAndFollowsItsChanges()
    {
        var app = Play.Start();
        var currency = app.model.Data.Currency;
        // Right after start, both counters must already equal the model, before any change has
        // happened.
        Assert.Equal(currency.GetCoins(), Top.CoinsText.CurrentValue);
        Assert.Equal(currency.GetCristals(CrystalTypes.Red), Top.CrystalsWidget.RedCrystalsCount.CurrentValue);
        // Both balances must be positive; with zero balances a label could match the model without
        // ever having been set.
        Assert.True(currency.GetCoins() > 0 && currency.GetCristals(CrystalTypes.Red) > 0);

        Top.CoinsText.AddCoinsDuration = 1; // a gain counts up; a spending meanwhile ends it
        // Trace: +50 coins starts a one-second count-up; ten frames later green crystals get +3
        // and 40 coins are spent during the count. After 120 more frames the label must show the
        // net +10 that the model holds.
        app.controller.Data.Currency.AddCoins(50);
        Play.Frames(10);
        app.controller.Data.Currency.AddCrystals(CrystalTypes.Green, 3);
        app.controller.Data.Currency.SpendCoins(40);
        Play.Frames(120);
        Assert.Equal(currency.GetCoins(), Top.CoinsText.CurrentValue);
        Assert.Equal(currency.GetCristals(CrystalTypes.Green), Top.CrystalsWidget.GreenCrystalsCount.CurrentValue);
    }

    [Fact]
    public void CounterPopUpShownAtOnceStaysShownThoughAFadeOutWasRunning()
    {
        Play.Start();
        // The true argument includes inactive children, so this finds the counter's pop-up even
        // while it is hidden.
        var popUp = Top.CoinsText.GetComponentInChildren<UIWidget>(true);
        popUp.Show(0);
        // A one-second fade-out is started and left running for ten frames. The instant Show after
        // it must win over the fade that is still in progress.
        popUp.Hide(1);
        Play.Frames(10);
        popUp.Show(0);
        Play.Frames(120);
        // Visibility, full alpha and an active game object are each checked, since a fade that
        // kept running would break any one of them.
        Assert.True(popUp.isVisible);
        Assert.Equal(1f, popUp.alpha);
        Assert.True(popUp.gameObject.activeSelf);
    }

    [Fact]
    public void CurrencyIgnoresNonPositiveGainsAndPaysOnlyWhenEveryPartIsCovered()
    {
        var app = Play.Start();
        var currency = app.model.Data.Currency;
        int events = 0;
        currency.OnCoinsAdded += c => events++;
        currency.OnCrystalsAdded += (t, c) => events++;
        // A zero coin gain and a negative crystal gain must raise neither the coins event nor the
        // crystals event.
        currency.AddCoins(0);
        currency.AddCristals(CrystalTypes.Blue, -2);
        Assert.Equal(0, events);

        var coins = currency.GetCoins();
        var blue = currency.GetCristals(CrystalTypes.Blue);
        // Going by these assertions, the second CostParameters value is blue crystals and the
        // fourth is coins. Paying exactly what is held passes, and one more of either part fails.
        Assert.True(currency.CanPay(new CostParameters(0, blue, 0, coins)));
        Assert.False(currency.CanPay(new CostParameters(0, blue, 0, coins + 1)));
        Assert.False(currency.CanPay(new CostParameters(0, blue + 1, 0, 0)));
        // Spending one blue crystal lowers only the blue count, leaves coins untouched and writes
        // a single analytics line.
        var logged = Logged(() => currency.SpendCost(new CostParameters(0, 1, 0, 0)));
        Assert.Equal(blue - 1, currency.GetCristals(CrystalTypes.Blue));
        Assert.Equal(coins, currency.GetCoins());
        Assert.Equal(new[] { "Analytics event: crystals_spent (type=Blue, count=1)" }, logged.Where(m => m.StartsWith("Analytics")));
    }

    [Fact]
    public void ExchangeBuysTheChosenCrystalsOnlyWhenTheCoinsCoverThem()
    {
        var app = StartInShop();
        var currency = app.model.Data.Currency;
        var price = app.model.Data.Configuration.NewConfig.General.Shop.CoinsToCrystalsExchangeCount;
        // Exactly twice the per-crystal price is left. For example, with a price of 100 that is
        // 200 coins: Red×2 plus Green×1 would cost 300, so the exchange must do nothing.
        currency.SpendCoins(currency.GetCoins() - 2 * price);
        var red = currency.GetCristals(CrystalTypes.Red);
        Play.Click("Red/More");
        Play.Click("Red/More");
        Play.Click("Green/More");
        Play.Click("Exchange");
        Assert.Equal(2 * price, currency.GetCoins());
        Assert.Equal(red, currency.GetCristals(CrystalTypes.Red));

        // With Green dropped, Red×2 costs exactly the 200 held, so coins fall to 0 and red rises
        // by 2.
        Play.Click("Green/Less");
        var logged = Logged(() => Play.Click("Exchange"));
        Assert.Equal(0, currency.GetCoins());
        Assert.Equal(red + 2, currency.GetCristals(CrystalTypes.Red));
        Assert.Contains("Analytics event: shop_crystals_exchange (type=Red, count=2)", logged);
        // After a successful exchange, every exchange element's chosen count is back to 0.
        Assert.All(UnityEngine.Object.FindObjectsOfType<UICrystallsExchangeElement>(), e => Assert.Equal(0, e.CrystalsCount));
    }

    [Fact]
    public void UnlockDialogsNameAndChargeOnceForTheWorldOrItemSetTheyShow()
    {
        var app = Play.Start();
        var dialog = Play.Panel<ConfirmMenuPanel>();
        var world = app.model.Game.Scene.GetLocations(GameModeModel.Code.Quest).First(l => l.Location == Locations.World2);
        var animals = app.model.Game.ItemsModelByType(ItemType.Animals);
        // The amount added covers both unlock costs with room to spare, whatever the starting
        // balance is.
        app.controller.Data.Currency.AddCoins(world.UnlockCost.Coins * 2 + animals.UnlockCost.Coins);
        var coins = app.model.Data.Currency.GetCoins();

        // The dialog is first moved onto through the panel controller. Initialize then decides
        // which world or item set Apply unlocks and charges for.
        app.controller.Panels.MoveOnToPanel(dialog);
        dialog.Initialize(world);
        Play.Click("Confirm/Apply");
        Assert.True(world.IsUnlocked);
        Assert.Equal(coins - world.UnlockCost.Coins, app.model.Data.Currency.GetCoins());

        app.controller.Panels.MoveOnToPanel(dialog);
        dialog.Initialize(animals);
        Play.Click("Confirm/Apply");
        Assert.True(animals.IsUnlocked);
        Assert.Equal(coins - world.UnlockCost.Coins - animals.UnlockCost.Coins, app.model.Data.Currency.GetCoins());

        var itemsDialog = Play.Panel<GameMenuPanel>().ConfirmWidget;
        itemsDialog.Initialize(animals);
        // The game menu's own confirm widget shows the item set's name in upper case in its Header
        // text.
        Assert.Equal("ANIMALS", itemsDialog.transform.Find("Header").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void CoinPacksAreListedWithPricesAndOnlyAPaidPurchaseGrantsThem()
    {
        var app = StartInShop();
        Play.Click("Next");
        Play.Frames(60);
        // Next turns to the coin-pack page. The second pack, at index 1, is checked against the
        // configured amount for Cell2.
        var pack = Play.Panel<ShopMenuPanel>().GetComponentsInChildren<UICoinsBuyElement>()[1];
        Assert.Equal(app.model.Data.Configuration.General.CoinsInShopCell(GeneralConfigModel.ShopCell.Cell2).ToString(), pack.CoinsCountLabel.text);
        // The price text comes from the billing price table, keyed by the pack's product id.
        Assert.Equal(NPBinding.Billing.Prices[pack.PurchaseProductId], pack.PriceLabel.text);

        var coins = app.model.Data.Currency.GetCoins();
        // Buy only records a purchase request. Coins change only when the simulated purchase
        // arrives, and then by the product's configured coin count.
        Play.Click("Pack2/Buy");
        Assert.Equal(new[] { pack.PurchaseProductId }, NPBinding.Billing.PurchaseRequests);
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());

        NPBinding.Billing.SimulatePurchaseForTest(pack.PurchaseProductId);
        Assert.Equal(coins + app.model.Platform.Purchases.GetProductCoinsCount(pack.PurchaseProductId), app.model.Data.Currency.GetCoins());
    }

    [Fact]
    public void SwipesTurnTheShopsPagesOnlyWhileItShows()
    {
        StartInShop();
        var scrolling = Play.Panel<ShopMenuPanel>().Scrolling;
        // A right-to-left swipe moves to page 1, and a left-to-right swipe moves back to page 0.
        Host.Commands.Swipe(new Vector2(600, 300), new Vector2(100, 300));
        Assert.Equal(1, scrolling.CurrentIndex);
        Host.Commands.Swipe(new Vector2(100, 300), new Vector2(600, 300));
        Assert.Equal(0, scrolling.CurrentIndex);

        Play.Click("Back");
        Play.Frames(30);
        // With the shop closed by Back, the same swipe must leave the page index unchanged.
        Host.Commands.Swipe(new Vector2(600, 300), new Vector2(100, 300));
        Assert.Equal(0, scrolling.CurrentIndex);
    }

    [Fact]
    public void RemoveAdsIsGrantedOnlyWhenPaidIsSavedAndComesBackByRestore()
    {
        var app = StartInShop();
        Play.Click("Next");
        // Two Next clicks reach the page with the ad-removal widget.
        Play.Click("Next");
        Play.Frames(60);
        var widget = Play.Panel<ShopMenuPanel>().GetComponentInChildren<UIAdsDisableWidget>();
        // Clicking the button alone must not disable ads; only the simulated paid purchase does.
        Play.Click("DisableAds");
        Assert.False(app.model.Data.Settings.AdsDisabled);

        NPBinding.Billing.SimulatePurchaseForTest(widget.PurchaseProductId);
        Play.Frames(60);
        Assert.True(app.model.Data.Settings.AdsDisabled);
        Assert.False(widget.ButtonWidget.isVisible);
        Assert.False(widget.PriceLabel.enabled);
        // Starting again while keeping the saved prefs must read the flag back as set.
        Assert.True(Play.Start(freshPrefs: false).model.Data.Settings.AdsDisabled);

        // A fresh start clears the flag, and the restore dialog's Apply must grant it again.
        app = Play.Start();
        Assert.False(app.model.Data.Settings.AdsDisabled);
        Play.Click("Restore");
        Play.Frames(1);
        Play.Click("Restore/Apply");
        Assert.True(app.model.Data.Settings.AdsDisabled);
    }

    [Fact]
    public void NoAdIsReadySoNothingIsAddedAndDisabledAdsAreNotAskedFor()
    {
        var app = Play.Start();
        var coins = app.model.Data.Currency.GetCoins();
        // With no rewarded video ready, the click logs this message and adds no coins.
        Assert.Contains("No rewarded video is ready", Logged(() => Play.Click("RewardedAds")));
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());
        Assert.Contains("No interstitial ad is ready", Logged(() => app.controller.Platform.Ads.ShowInterstitial()));

        app.controller.Settings.DisableAds();
        // Once ads are disabled, the interstitial call writes no log line of any kind, not even
        // the "not ready" message.
        Assert.Empty(Logged(() => app.controller.Platform.Ads.ShowInterstitial()));
    }

    [Fact]
    public void AnalyticsRecordsEachEventWithItsParameters()
    {
        var app = Play.Start();
        var logged = Logged(() =>
        {
            // Opening the shop logs shop_enter, which must come before the two events logged
            // directly.
            Play.Click("Shop");
            app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.level_start.ToString(),
                new Dictionary<string, object> { { AnalyticsModel.Parameters.game_mode.ToString(), "Arcade" }, { AnalyticsModel.Parameters.difficulty.ToString(), 2 } });
            app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.level_end.ToString(), AnalyticsModel.Parameters.completeness.ToString(), 100);
        });
        // Parameters appear as name=value pairs in the order given, separated by commas. The
        // single-parameter overload prints just its one pair.
        Assert.Equal(new[] {
            "Analytics event: shop_enter",
            "Analytics event: level_start (game_mode=Arcade, difficulty=2)",
            "Analytics event: level_end (completeness=100)" }, logged.Where(m => m.StartsWith("Analytics")));
    }

    [Fact]
    public void CaveTreasuresNotificationIsScheduledAtTheCaveTimeAndReplacesTheEarlierOne()
    {
        var app = Play.Start();
        var notifications = NPBinding.NotificationService.ScheduledNotifications;
        // The scheduled set is emptied so that only this test's scheduling is counted.
        notifications.Clear();
        var time = new DateTime(2030, 1, 2, 3, 4, 5);
        // The first notification is scheduled an hour before the cave time. The second call, at
        // the cave time, must replace it, leaving exactly one entry.
        app.controller.Platform.Notifications.ScheduleCaveTreasuresNotification(time.AddHours(-1));
        app.model.Data.Cave.SetNextAwardSpawnTime(time);
        app.controller.Platform.Notifications.ScheduleCaveTreasuresNotification(app.model.Data.Cave.GetNextAwardSpawnTime());
        var scheduled = Assert.Single(notifications.Values);
        Assert.Equal(time, scheduled.FireDate);
        Assert.False(string.IsNullOrEmpty(scheduled.AlertBody));
    }
}
