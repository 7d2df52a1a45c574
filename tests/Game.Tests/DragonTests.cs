// Dragons, dragon skins and item covers (issue "Dragons, dragon skins and item covers: browse, buy, select").
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class DragonTests
{
    /// <summary>Into the cave and the altar's menu, where the dragons are.</summary>
    static void Altar(App app)
    {
        // The test expects Tap to return null when the tap lands; the one-second wait lets the
        // altar's menu open before the caller navigates on.
        Play.EnterCave(app);
        Assert.Null(Commands.Tap("Altar"));
        Commands.Wait(1);
    }

    static int Coins(App app) => app.model.Data.Currency.GetCoins();

    /// <summary>The price widgets that show in the panel.</summary>
    static UIPriceWidget[] Prices<T>() where T : PanelView => Play.Panel<T>().GetComponentsInChildren<UIPriceWidget>();

    [Fact]
    public void DragonsMenuBrowsesBuysWhenPaidAndSelectsTheDragonThatALevelUses()
    {
        var app = Play.Start();
        Altar(app);
        Play.Go("ContentCategory/Dragons", "DragonsMenu/Next");
        var menu = Play.Panel<DragonsMenuPanel>();
        var tiger = menu.ChoosedDragon;
        Assert.Equal(DragonType.Tiger, tiger.GetDragonType());
        var speed = menu.DragonParameters.StatsWidget.SpeedWidget;
        // The speed stat must equal the number of indicator images drawn with the active sprite: a
        // speed of 3 shows three active indicators.
        Assert.Equal(tiger.GetStats().Speed, speed.Indicators.Count(i => i.sprite == speed.ActiveSprite));
        Assert.Equal(tiger.GetCost().Coins.ToString(), menu.PreviewWidget.DragonPrice.CoinsWidget.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.NotNull(menu.PreviewWidget.transform.Find("TigerView").GetComponentInChildren<DragonView>());
        Assert.True(menu.PreviewWidget.DragonPrice.gameObject.activeInHierarchy);

        // At start the coins don't cover the tiger, so Buy leaves it unbought and the balance
        // unchanged.
        var coins = Coins(app);
        Play.Go("Buy");
        Assert.False(app.model.Game.Dragons.IsBought(DragonType.Tiger));
        Assert.Equal(coins, Coins(app));
        // Exactly the tiger's price is added; after Buy and Apply the balance is back where it
        // was, so the purchase took that price and no more, and the price widget hides.
        app.controller.Data.Currency.AddCoins(tiger.GetCost().Coins);
        Play.Go("Buy", "Apply");
        Assert.Equal(coins, Coins(app));
        Assert.False(menu.PreviewWidget.DragonPrice.gameObject.activeInHierarchy);
        // The purchase is saved under DRAGONS_DATA, and the water dragon is then the only locked
        // reward dragon.
        Assert.Contains("tiger_dragon", PlayerPrefs.GetString("DRAGONS_DATA"));
        Assert.Equal(new[] { DragonType.Water }, app.model.Game.Rewards.LockedDragons);
        var dragons = app.model.Game.Dragons;
        Assert.Same(tiger, dragons.SelectedDragon.Resource);
        var config = app.model.Data.Configuration.Dragons;
        // Current speed, visible distance and quest visible angle must be the configuration's
        // values for the tiger's stats, so a level uses the dragon just bought and selected.
        Assert.Equal(config.GetDragonSpeed(tiger.GetStats().Speed), dragons.GetCurrentSpeed());
        Assert.Equal(config.GetVisibleDistance(tiger.GetStats().Vision), dragons.GetCurrentVisibleDistance());
        Assert.Equal(config.GetVisibleAngle(tiger.GetStats().Luck, GameModeModel.Code.Quest), dragons.GetCurrentVisibleAngle(GameModeModel.Code.Quest));

        // A right-to-left swipe moves the menu on to the next dragon.
        Commands.Swipe(new Vector2(500, 300), new Vector2(100, 300));
        Assert.Equal(DragonType.Water, menu.ChoosedDragon.GetDragonType());
        Play.Go("DragonsMenu/Back");
        Assert.True(Play.Panel<ContentCategoryPanel>().isVisible);
        Play.Go("ContentCategory/Back");
        Assert.True(Play.Panel<CaveHudPanel>().isVisible);
    }

    [Fact]
    public void SkinsAreBoughtWithCoinsAndTheSelectedSkinDressesTheDragonAfterARestartToo()
    {
        var app = Play.Start();
        Altar(app);
        Play.Go("ContentCategory/Dragons", "Skins");
        Assert.Single(Prices<SkinsSelectionPanel>());
        var coins = Coins(app);
        Play.Go("Lock/Buy", "SkinsSelection/Next", "Select");
        Assert.Empty(Prices<SkinsSelectionPanel>());
        // The balance falls by the configured coin cost of the mouse dragon's second skin, the one
        // Next and Select picked.
        Assert.Equal(coins - app.model.Data.Configuration.Dragons.GetSkinCost(DragonType.Mouse, 2).Coins, Coins(app));
        var skin = app.model.Game.Dragons.SelectedDragon.SkinResource;
        Assert.Equal("mouse_skin_2", skin.GetIdentifier());
        Play.Go("SkinsSelection/Back");
        var view = Play.Panel<DragonsMenuPanel>().PreviewWidget.GetComponentInChildren<DragonView>();
        // Same material instance: the preview's body wears the selected skin.
        Assert.Same(skin.GetMaterial(), view.transform.Find("Body").GetComponent<Renderer>().sharedMaterial);

        // freshPrefs: false restarts with the saved PlayerPrefs kept, so the selection and the
        // bought first skin must come back from storage.
        app = Play.Start(freshPrefs: false);
        Assert.Equal("mouse_skin_2", app.model.Game.Dragons.SelectedDragon.SkinResource.GetIdentifier());
        Assert.True(app.model.Data.Dragons.IsSkinBought("mouse_dragon", "mouse_skin_1"));
    }

    [Fact]
    public void CoversStartWithTheFreeOneAndTheBoughtSelectedCoverIsTheOneItemsWear()
    {
        var app = Play.Start();
        var covers = app.model.Data.Covers;
        Assert.True(covers.IsBought("1"));
        Assert.Equal("1", app.model.Game.Covers.CurrentCover.Resource.GetIdentifier());
        Play.Go("Covers", "CoversSelection/Next", "Buy", "Select");
        Assert.True(covers.IsBought("2"));
        // Cover 2 takes the whole starting balance, leaving 0 coins, and the saved COVERS_DATA
        // string equals the model's value.
        Assert.Equal(0, Coins(app));
        Assert.Equal("2", app.model.Game.Covers.CurrentCover.Resource.GetIdentifier());
        Assert.Equal(covers.GetValue(), PlayerPrefs.GetString("COVERS_DATA"));
        Assert.Empty(Prices<CoversSelectionPanel>());
        // With no coins left, Buy on cover 3 leaves it unbought and its price still shown.
        Play.Go("CoversSelection/Next", "Buy");
        Assert.False(covers.IsBought("3"));
        Assert.Single(Prices<CoversSelectionPanel>());

        var item = Object.Instantiate(Resources.Load<ItemSpriteView>("Views/ItemSprite"));
        item.InitializeCover();
        // The search includes inactive children; the current cover 2 must add its effect to a
        // newly initialised item view.
        Assert.Contains(item.GetComponentsInChildren<Transform>(true), t => t.name == "Shell2Effect(Clone)");
    }
}
