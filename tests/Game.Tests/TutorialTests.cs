// The tutorial (issue "Tutorial: guided sections and tasks"): the flow from a fresh save through the worlds menu, a quest
// level, the cave and the shop; the rules of task entities and conditions; and a start with the tutorial off.
using Host;
using Lean.Touch;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static TutorialTask Task(App app, TutorialTaskCode code) => app.model.Tutorial.GetTaskEntity(code);

    static TutorialTasksSection Section(App app, TutorialSectionCode code) => app.model.Tutorial.GetTaskEntity(code);

    static UITutorialTooltipWidget Tooltip() => Object.FindObjectOfType<UITutorialTooltipWidget>();

    static void Until(System.Func<bool> condition) => Assert.True(Engine.RunUntil(condition, 600));

    [Fact]
    public void TheSectionsRunTheirTasksInTurnAndWhatIsCompleteIsNotShownAgain()
    {
        var app = Play.Start();
        Play.Click("Game");
        Assert.True(Section(app, TutorialSectionCode.Game).IsRunning);
        Assert.True(Task(app, TutorialTaskCode.LocationChange).IsRunning && Tooltip().IsShowed);
        Play.Click("Locations/Next");
        Play.Click("Locations/Previous");
        Assert.True(Task(app, TutorialTaskCode.LocationChange).IsComplete);
        Assert.False(Tooltip().IsShowed);

        Play.Click("World1/Buttons/Play");
        Play.Frames(30);
        Play.Click("Alphabet/Buttons/Play");
        Play.Frames(30);
        Play.Click("QuestPage/Card1");
        Until(() => Task(app, TutorialTaskCode.CloseTooltipQuestBuff).IsRunning);
        Play.Frames(5);
        Assert.False(app.model.Game.Player.IsControlEnabled);
        Assert.True(app.model.Game.Timer.IsStopped && Tooltip().IsShowed);
        Play.Click("TutorialScreen");
        Assert.True(Task(app, TutorialTaskCode.CloseTooltipQuestBuff).IsRunning);
        Play.Click("TutorialScreen");
        Assert.True(Section(app, TutorialSectionCode.Game).IsComplete);
        Assert.True(app.model.Game.Player.IsControlEnabled);
        Assert.False(app.model.Game.Timer.IsStopped);

        app = Play.Start(false);
        Assert.True(Section(app, TutorialSectionCode.Cave).IsRunning);
        Play.Click("Cave");
        Until(() => Play.Panel<CaveHudPanel>() != null && !app.controller.Panels.PreloadPanel.PanelWidget.isVisible);
        Assert.False(app.view.Cave.AltarView.MenuOpener.enabled || app.view.Cave.Portal.IsEnabled || LeanTouch.Instance.enabled);
        Play.Click("TutorialScreen");
        Play.Click("TutorialScreen");
        Assert.True(Section(app, TutorialSectionCode.Cave).IsComplete);
        Assert.True(app.view.Cave.AltarView.MenuOpener.enabled && app.view.Cave.Portal.IsEnabled && LeanTouch.Instance.enabled);
        Play.Click("CaveHud/Exit");
        Play.Click("Apply");
        Until(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible);

        Until(() => Task(app, TutorialTaskCode.ShopEntry).IsRunning);
        Assert.NotNull(Commands.Click("TopMain/Shop"));
        Play.Click("TutorialShop");
        Assert.True(Task(app, TutorialTaskCode.ShopEntry).IsComplete && Play.Panel<ShopMenuPanel>().isVisible);
        Play.Frames(2);
        Assert.True(GameObject.Find("ShopCrystalsScreen").activeSelf);
        Commands.Swipe(new Vector2(600, 300), new Vector2(100, 300));
        Assert.True(Section(app, TutorialSectionCode.Shop).IsComplete);
        Assert.Null(GameObject.Find("ShopCrystalsScreen"));

        app = Play.Start(false);
        Play.Click("Game");
        Assert.False(Tooltip().IsShowed || Section(app, TutorialSectionCode.Game).IsRunning);
        Assert.Equal("{\"CompletedSections\":[0,2,1],\"CompletedTasks\":[2,1,0,3,4]}", PlayerPrefs.GetString(DataModel.TUTORIAL));
        Assert.Empty(Engine.Exceptions);
    }
}
