// Cave mode (issue "Cave mode"): enter and leave, unlocking elements, the dragon in its areas, the sign quest, tooltips.
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The cave tests enter through Play.EnterCave. Most of them also check what is persisted in the
/// JSON under PlayerPrefs "CAVE_DATA".
/// </summary>
public class CaveTests
{

    /// <summary>
    /// Fails at the call itself when the tap was not carried out (Commands.Tap gives non-null).
    /// </summary>
    static void Tap(string name) => Assert.Null(Commands.Tap(name));

    /// <summary>
    /// Resources.FindObjectsOfTypeAll includes inactive objects, so markers, signs and tooltips are
    /// still found after they are hidden. First throws when no transform has the name.
    /// </summary>
    static Transform Find(string name) => System.Linq.Enumerable.First(Resources.FindObjectsOfTypeAll<Transform>(), t => t.name == name);

    [Fact]
    public void EnterAndLeaveByTheExitAndByThePortal()
    {
        var app = Play.EnterCave(Play.Start());
        Assert.True(app.model.Cave.IsInCave);
        // On entry, the top widget's coin and red crystal counters must equal the currency model.
        var top = Object.FindObjectOfType<UITopWidget>();
        Assert.Equal(app.model.Data.Currency.GetCoins(), top.CoinsText.CurrentValue);
        Assert.Equal(app.model.Data.Currency.GetCristals(CrystalTypes.Red), top.CrystalsWidget.RedCrystalsCount.CurrentValue);
        var player = app.view.Cave.Player.cachedTransform;
        // On a first visit, the player starts at (0, 1.5, 0).
        Assert.Equal(new Vector3(0, 1.5f, 0), player.position);

        // Moves and turns the player, so the next entry can be checked to restore this pose.
        player.position = new Vector3(2, 1.5f, 5);
        player.eulerAngles = new Vector3(0, 90, 0);
        Play.Click("CaveHud/Exit");
        // The exit dialog pauses the game (timeScale 0) until Apply, after which it is 1 again.
        Assert.Equal(0f, Time.timeScale);
        Play.Click("Apply");
        Assert.True(Engine.RunUntil(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible, 300));
        Assert.False(app.model.Cave.IsInCave);
        Assert.Null(app.view.Cave);
        Assert.Equal(1f, Time.timeScale);
        // Leaving by the exit button saves ExitByPortal false. The next entry then restores the
        // saved position (2, 1.5, 5) and heading of 90 degrees, compared to 3 places.
        Assert.Contains("\"ExitByPortal\":false", PlayerPrefs.GetString("CAVE_DATA"));

        Play.EnterCave(app);
        player = app.view.Cave.Player.cachedTransform;
        Assert.Equal(new Vector3(2, 1.5f, 5), player.position);
        Assert.Equal(90f, player.eulerAngles.y, 3);

        // Putting the player on the portal leaves the cave with no click and saves ExitByPortal
        // true. The next entry then starts at (0, 1.5, 0) again.
        player.position = app.view.Cave.Portal.transform.position;
        Assert.True(Engine.RunUntil(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible, 300));
        Assert.True(app.model.Data.Cave.GetExitByPortal());
        Play.EnterCave(app);
        Assert.Equal(new Vector3(0, 1.5f, 0), app.view.Cave.Player.cachedTransform.position);
        // No exception was logged over the whole run of exits and entries.
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnElementUnlocksWhenItsRequirementsAreMetAndItIsPaid()
    {
        var app = Play.EnterCave(Play.Start());
        var coins = app.model.Data.Currency.GetCoins();
        // Altar, then Elements, then Unlock opens the first element, Food. The frame waits let
        // each panel open before the next click.
        Tap("Altar");
        Play.Frames(30);
        Play.Click("Elements");
        Play.Frames(30);
        Play.Click("Unlock");
        Play.Frames(60);
        Assert.True(app.model.Data.Cave.IsElementUnlocked(CaveElement.Food));
        // Food costs 50 coins. It is saved as id 0 unlocked, and its object in the cave is turned
        // on.
        Assert.Equal(coins - 50, app.model.Data.Currency.GetCoins());
        Assert.Contains("\"id\":0,\"isUnlocked\":true", PlayerPrefs.GetString("CAVE_DATA"));
        Assert.True(app.view.Cave.Elements.GetElementById(CaveElement.Food).gameObject.activeSelf);

        // Lair needs Food (now unlocked) but costs more than is left; Circle needs Lair, so its button is off.
        Play.Click("Next");
        Play.Frames(30);
        // This click is Lair's. Lair's requirement, Food, is met, but the coins left are not
        // enough, so nothing changes.
        Play.Click("Unlock");
        Play.Click("Next");
        Play.Frames(30);
        // Circle's Unlock button is off, so the click is refused and Commands.Click gives a
        // non-null message.
        Assert.NotNull(Commands.Click("Unlock"));
        Play.Frames(60);
        // Lair stays locked and hidden, and the balance is still the start minus Food's 50.
        Assert.False(app.model.Data.Cave.IsElementUnlocked(CaveElement.Lair));
        Assert.False(app.view.Cave.Elements.GetElementById(CaveElement.Lair).gameObject.activeSelf);
        Assert.Equal(coins - 50, app.model.Data.Currency.GetCoins());
    }

    [Fact]
    public void TheDragonGoesToTheTappedAreasAlongTheirPathsAndBack()
    {
        var app = Play.EnterCave(Play.Start());
        // The added coins let the controller pay both unlocks, which opens the Food and Lair areas
        // to the dragon.
        app.controller.Data.Currency.AddCoins(100);
        app.controller.Cave.UnlockElement(CaveElement.Food);
        app.controller.Cave.UnlockElement(CaveElement.Lair);
        Play.Frames(5);
        var dragon = app.view.Cave.Arena.Dragon;
        // The dragon's PlayMaker state machine reaches "InArea" once it has arrived. Each area
        // behaviour then reports through IsInArea whether the dragon is in its area.
        var fsm = dragon.GetComponent<PlayMakerFSM>().Fsm;
        var arena = dragon.GetComponentInChildren<ArenaDragonBehaviour>();
        var food = dragon.GetComponentInChildren<FoodDragonBehaviour>();
        var lair = dragon.GetComponentInChildren<LairDragonBehaviour>();
        Assert.True(Engine.RunUntil(() => fsm.ActiveStateName == "InArea", 300));
        Assert.True(arena.IsInArea);

        // Tapping an area's marker sends the dragon there. The marker of the target area hides,
        // and the marker of the area it left shows again.
        Tap("FoodMarker");
        Assert.True(Engine.RunUntil(() => fsm.ActiveStateName == "InArea" && food.IsInArea, 900));
        Assert.False(arena.IsInArea);
        Assert.True(Find("ArenaMarker").gameObject.activeSelf);
        Assert.False(Find("FoodMarker").gameObject.activeSelf);
        Play.Frames(150);
        // After 150 more frames, the dragon stands within 0.5 of the FoodPoint.
        Assert.True(Vector3.Distance(dragon.transform.position, Find("FoodPoint").position) < 0.5f);

        // The lair is entered along its path (the SWS mover), to the path's last waypoint.
        Tap("LairMarker");
        Assert.True(Engine.RunUntil(() => fsm.ActiveStateName == "InArea" && lair.IsInArea, 900));
        Assert.False(food.IsInArea);
        Play.Frames(150);
        Assert.True(Vector3.Distance(dragon.transform.position, new Vector3(14, 0.5f, 30)) < 0.5f);

        // Going back to the arena hides the lair and shows both other markers.
        Tap("ArenaMarker");
        Assert.True(Engine.RunUntil(() => fsm.ActiveStateName == "InArea" && arena.IsInArea, 900));
        Assert.False(lair.IsInArea);
        Assert.True(Find("FoodMarker").gameObject.activeSelf && Find("LairMarker").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SignsTappedInOrderFinishTheQuestAndAWrongOneStartsItAgain()
    {
        var app = Play.EnterCave(Play.Start());
        // A collider on another layer in front of Sign1 (as a wall or pickup) does not take its taps.
        new GameObject("Wall").AddComponent<BoxCollider>().transform.position = Vector3.Lerp(Camera.main.transform.position, Find("Sign1").position, 0.9f);
        Tap("Sign1");
        // Sign3 after Sign1 is out of order, so the quest restarts and Sign1 is unchecked again.
        Tap("Sign3");
        Assert.False(Find("Sign1").GetComponent<CaveQuestItem>().Checked);
        Tap("Sign1");
        Tap("Sign2");
        Assert.False(app.model.Data.Cave.IsQuestFinished);
        Tap("Sign3");
        // Only the full order 1, 2, 3 finishes the quest, which is saved as complete.
        Assert.True(app.model.Data.Cave.IsQuestFinished);
        Assert.Contains("\"questComplete\":true,\"signsCheckCount\":4", PlayerPrefs.GetString("CAVE_DATA"));
        // The stone hides at once. The Signs group hides after the 40 frames.
        Assert.False(Find("Stone").gameObject.activeSelf);
        Play.Frames(40);
        Assert.False(Find("Signs").gameObject.activeSelf);
    }

    [Fact]
    public void ATooltipIsActivatedOnceByATapOrByWalkingIntoItsArea()
    {
        var app = Play.EnterCave(Play.Start());
        // The Altar tooltip is activated by a tap. The Arena tooltip is activated by putting the
        // player into ArenaArea.
        Tap("AltarTooltip");
        Assert.True(app.model.Data.Cave.IsElementActivated(CaveInteractableElement.Altar));
        app.view.Cave.Player.cachedTransform.position = Find("ArenaArea").position;
        Play.Frames(5);
        Assert.True(app.model.Data.Cave.IsElementActivated(CaveInteractableElement.Arena));
        // Takes the text after the activatedElements key and trims the closing braces. This reads
        // the whole list only while that key comes last in the saved JSON. [0,1] is the Altar then
        // the Arena.
        Assert.Equal("[0,1]", PlayerPrefs.GetString("CAVE_DATA").Split("activatedElements\":")[1].TrimEnd('}'));

        Play.Click("CaveHud/Exit");
        Play.Click("Apply");
        Assert.True(Engine.RunUntil(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible, 300));
        Play.EnterCave(app);
        // After leaving and coming back, the two activated tooltips stay hidden, while the Portal
        // tooltip, never activated, still shows.
        Assert.False(app.view.Cave.AltarView.AltarTooltip.gameObject.activeSelf);
        Assert.False(app.view.Cave.Arena.DragonTooltip.gameObject.activeSelf);
        Assert.True(Find("PortalTooltip").gameObject.activeSelf);
    }

    [Fact]
    public void AwardsAppearWhenTheirTimeHasComeAndPickingOneUpPaysIt()
    {
        var app = Play.EnterCave(Play.Start());
        var cave = app.model.Data.Cave;
        // A first visit lays out three awards, each with a view, and sets the next spawn more than
        // 23 hours ahead.
        var awards = System.Linq.Enumerable.ToList(cave.GetAwardsPointsIndexes());
        Assert.Equal(3, awards.Count);
        Assert.True(cave.GetNextAwardSpawnTime() > System.DateTime.Now.AddHours(23));
        Assert.Equal(3, Object.FindObjectsOfType<TreasureItemView>().Length);

        foreach (var award in awards)
        {
            // Award index id maps to the object "Point<id+1>", so index 0 is Point1. A coin award
            // pays 10 coins, and any other type pays 1 crystal of that type.
            int before = award.type == CrystalTypes.Coin ? app.model.Data.Currency.GetCoins() : app.model.Data.Currency.GetCristals(award.type);
            Tap("Point" + (award.id + 1));
            int after = award.type == CrystalTypes.Coin ? app.model.Data.Currency.GetCoins() : app.model.Data.Currency.GetCristals(award.type);
            Assert.Equal(before + (award.type == CrystalTypes.Coin ? 10 : 1), after);
            Play.Frames(60);
            var hud = Play.Panel<CaveHudPanel>();
            // After 60 frames, the cave HUD counter shows the new amount.
            Assert.Equal(after, award.type == CrystalTypes.Coin ? hud.Coins.CoinsText.CurrentValue : hud.Crystals.GetCrystalsCount(award.type));
        }
        // Once all are picked, no index is left, and the saved list is empty.
        Assert.Empty(cave.GetAwardsPointsIndexes());
        Assert.Contains("\"spawnPointsIndexes\":[]", PlayerPrefs.GetString("CAVE_DATA"));
        Play.Frames(90);
        // The award views are gone after a further 90 frames.
        Assert.Empty(Object.FindObjectsOfType<TreasureItemView>());
        Assert.Empty(Engine.Exceptions);

        // Not yet time for new ones; once it is, the next visit brings them.
        Play.Click("CaveHud/Exit");
        Play.Click("Apply");
        Assert.True(Engine.RunUntil(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible, 300));
        Play.EnterCave(app);
        // Re-entering before the spawn time brings no awards.
        Assert.Empty(Object.FindObjectsOfType<TreasureItemView>());
        // Moves the spawn time a minute into the past. The next entry, not this visit, then lays
        // out three awards again.
        cave.SetNextAwardSpawnTime(System.DateTime.Now.AddMinutes(-1));
        Play.Click("CaveHud/Exit");
        Play.Click("Apply");
        Assert.True(Engine.RunUntil(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible, 300));
        Play.EnterCave(app);
        Assert.Equal(3, Object.FindObjectsOfType<TreasureItemView>().Length);
    }

    [Fact]
    public void ControlIsReleasedOnceTheCaveHasLoadedWhileTheTutorialTooltipHoldsIt()
    {
        var app = Play.EnterCave(Play.Start());
        var head = app.view.Cave.Player.PlayerCamera.transform;
        var start = head.position;
        // An upward drag of 100 on the pad for 1 s walks the camera more than 0.5 forward along z.
        Assert.Null(Commands.Drag("DPad", new Vector2(0, 100), 1));
        Assert.True(head.position.z > start.z + 0.5f);

        Play.Click("CaveHud/Exit");
        Play.Click("Apply");
        Assert.True(Engine.RunUntil(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible, 300));
        // Starts the tutorial's cave section from the main menu. The TutorialCave click then loads
        // the cave.
        app.controller.Tutorial.StartSection(TutorialSectionCode.Cave);
        Play.Frames(2);
        Play.Click("TutorialCave");
        Assert.True(Engine.RunUntil(() => Play.Panel<CaveHudPanel>() != null && !app.controller.Panels.PreloadPanel.PanelWidget.isVisible, 300));
        Play.Frames(30);
        // After loading, control is still held by the tutorial tooltip. It is given back only
        // after two clicks on TutorialScreen.
        Assert.False(app.model.Game.Player.IsControlEnabled);
        Play.Click("TutorialScreen");
        Play.Click("TutorialScreen");
        Assert.True(app.model.Game.Player.IsControlEnabled);
    }

    [Fact]
    public void TheCaveDragonWearsTheSelectedSkin()
    {
        var app = Play.EnterCave(Play.Start());
        var dragons = app.controller.Data.Dragons;
        // Adds exactly the dragon's coin price, so BuyDragon can pay it.
        app.controller.Data.Currency.AddCoins(app.model.Game.Dragons.GetById("tiger_dragon").GetCost().Coins);
        dragons.BuyDragon("tiger_dragon");
        dragons.SelectDragon("tiger_dragon");
        dragons.UnlockSkin("tiger_dragon", "tiger_skin_2");
        dragons.SelectSkin("tiger_dragon", "tiger_skin_2");
        Play.Frames(5);
        var dragon = app.view.Cave.Arena.Dragon.transform;
        // The cave dragon's body and eyes use the materials named after the selected skin, with
        // the suffixes _body and _eyes.
        Assert.Equal("tiger_skin_2_body", dragon.Find("Body").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("tiger_skin_2_eyes", dragon.Find("Eyes").GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void TheElementsPanelNamesAndDescribesTheElementsInEnglishAndRussian()
    {
        var app = Play.EnterCave(Play.Start());
        Tap("Altar");
        Play.Frames(30);
        Play.Click("Elements");
        Play.Frames(30);
        // In English, the first element shown is named FOOD, and Lair's requirement reads REQUIRES
        // FOOD.
        Assert.Equal("FOOD", Find("ElementsWidget").Find("Name").GetComponent<UnityEngine.UI.Text>().text);
        var lair = Find("Scrolling").Find("Lair").GetComponent<UICaveSelectElement>();
        Assert.Equal("REQUIRES FOOD", lair.RequiresAreaName.text);
        Assert.DoesNotContain("/", lair.Description.text);

        // Switching to Russian and reopening the panel refreshes the same Lair element, whose
        // requirement text becomes the Russian for "requires food".
        app.controller.Settings.SetLocalization(Localization.Russian);
        Play.Click("CaveElements/Back");
        Play.Frames(30);
        Play.Click("Elements");
        Play.Frames(30);
        Assert.Equal("ТРЕБУЕТСЯ ЕДА", lair.RequiresAreaName.text);
        Assert.DoesNotContain("/", lair.Description.text);
    }
}
