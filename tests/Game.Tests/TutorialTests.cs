// The tutorial (issue "Tutorial: guided sections and tasks"): the flow from a fresh save through the worlds menu, a quest
// level, the cave and the shop; the rules of task entities and conditions; and a start with the tutorial off.
using Host;
using Lean.Touch;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static TutorialTask Task(App app, TutorialTaskCode code) => app.model.Tutorial.GetTaskEntity(code);

    /// <summary>
    /// Both helpers call GetTaskEntity; the type of the code picks the section or the task
    /// overload.
    /// </summary>
    static TutorialTasksSection Section(App app, TutorialSectionCode code) => app.model.Tutorial.GetTaskEntity(code);

    static UITutorialTooltipWidget Tooltip() => Object.FindObjectOfType<UITutorialTooltipWidget>();

    /// <summary>
    /// The test fails if the condition does not hold within the limit of 600 given to
    /// Engine.RunUntil.
    /// </summary>
    static void Until(System.Func<bool> condition) => Assert.True(Engine.RunUntil(condition, 600));

    [Fact]
    public void TheSectionsRunTheirTasksInTurnAndWhatIsCompleteIsNotShownAgain()
    {
        var app = Play.Start();
        Play.Click("Game");
        Assert.True(Section(app, TutorialSectionCode.Game).IsRunning);
        Assert.True(Task(app, TutorialTaskCode.LocationChange).IsRunning && Tooltip().IsShowed);
        // Going to the next location and back completes the LocationChange task and hides its
        // tooltip.
        Play.Click("Locations/Next");
        Play.Click("Locations/Previous");
        Assert.True(Task(app, TutorialTaskCode.LocationChange).IsComplete);
        Assert.False(Tooltip().IsShowed);

        Play.Click("World1/Buttons/Play");
        Play.Frames(30);
        Play.Click("Alphabet/Buttons/Play");
        Play.Frames(30);
        Play.Click("QuestPage/Card1");
        // Opening the quest card starts the buff-tooltip task. While it runs, player control is
        // off and the level timer is stopped.
        Until(() => Task(app, TutorialTaskCode.CloseTooltipQuestBuff).IsRunning);
        Play.Frames(5);
        Assert.False(app.model.Game.Player.IsControlEnabled);
        Assert.True(app.model.Game.Timer.IsStopped && Tooltip().IsShowed);
        // While the tooltip shows, clicking Pause must return this message, and the next frame
        // must show no pause menu.
        Assert.Equal("Pause is under HUD Canvas/ButtonsBlock", Commands.Click("Pause"));
        Play.Frames(1);
        Assert.DoesNotContain("panel  PauseMenu", Commands.Screen());
        // The first tap leaves the task running; the second completes the whole Game section and
        // gives back control and the timer.
        Play.Click("TutorialScreen");
        Assert.True(Task(app, TutorialTaskCode.CloseTooltipQuestBuff).IsRunning);
        Play.Click("TutorialScreen");
        Assert.True(Section(app, TutorialSectionCode.Game).IsComplete);
        Assert.True(app.model.Game.Player.IsControlEnabled);
        Assert.False(app.model.Game.Timer.IsStopped);

        // Starting again with the saved progress kept, the Game section does not rerun and the
        // Cave section starts instead.
        app = Play.Start(false);
        Assert.True(Section(app, TutorialSectionCode.Cave).IsRunning);
        Play.Click("TutorialCave");
        Until(() => Play.Panel<CaveHudPanel>() != null && !app.controller.Panels.PreloadPanel.PanelWidget.isVisible);
        // During the cave tutorial, the altar menu opener, the portal and touch input are all
        // disabled.
        Assert.False(app.view.Cave.AltarView.MenuOpener.enabled || app.view.Cave.Portal.IsEnabled || LeanTouch.Instance.enabled);
        // Exit and Gyro clicks must return a message, not null. Afterwards, control stays off and
        // the cave quit panel does not open.
        Assert.NotNull(Commands.Click("CaveHud/Exit"));
        Assert.NotNull(Commands.Click("CaveHud/Gyro"));
        Play.Frames(1);
        Assert.False(app.model.Game.Player.IsControlEnabled || Commands.Screen().Contains("panel  CaveQuit"));
        Play.Click("TutorialScreen");
        Play.Click("TutorialScreen");
        Assert.True(Section(app, TutorialSectionCode.Cave).IsComplete);
        Assert.True(app.view.Cave.AltarView.MenuOpener.enabled && app.view.Cave.Portal.IsEnabled && LeanTouch.Instance.enabled);
        Play.Click("CaveHud/Exit");
        Play.Click("Apply");
        Until(() => Play.Panel<MainMenuPanel>() != null && Play.Panel<MainMenuPanel>().isVisible);

        // After returning to the main menu, the shop-entry task starts. The top Shop button must
        // refuse with a message, and only the tutorial's shop button opens the shop.
        Until(() => Task(app, TutorialTaskCode.ShopEntry).IsRunning);
        Assert.NotNull(Commands.Click("TopMain/Shop"));
        Play.Click("TutorialShop");
        Assert.True(Task(app, TutorialTaskCode.ShopEntry).IsComplete && Play.Panel<ShopMenuPanel>().isVisible);
        Play.Frames(2);
        Assert.True(GameObject.Find("ShopCrystalsScreen").activeSelf);
        // One swipe past the crystals screen completes the Shop section. GameObject.Find only
        // finds active objects, so the null shows that screen is gone or inactive.
        Commands.Swipe(new Vector2(600, 300), new Vector2(100, 300));
        Play.Frames(1);
        Assert.True(Section(app, TutorialSectionCode.Shop).IsComplete);
        Assert.Null(GameObject.Find("ShopCrystalsScreen"));

        app = Play.Start(false);
        Play.Click("Game");
        // On a later start, nothing already completed shows again.
        Assert.False(Tooltip().IsShowed || Section(app, TutorialSectionCode.Game).IsRunning);
        // The completed sections and tasks are saved as this exact JSON under the tutorial key.
        Assert.Equal("{\"CompletedSections\":[0,2,1],\"CompletedTasks\":[2,1,0,3,4]}", PlayerPrefs.GetString(DataModel.TUTORIAL));
        // The whole flow must end without any exception recorded by the engine.
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A start with Configuration.General.IsTutorialActive off, as a test sets it; the shipped value comes back after.</summary>
    static void WithTutorialOff(System.Action<App> test)
    {
        // Resources.Load returns the shared configuration asset, so this change reaches the
        // Play.Start below. The finally block resets it even when an assertion fails.
        var config = Resources.Load<Configuration>("Configuration");
        config.General.IsTutorialActive = false;
        try { test(Play.Start()); }
        finally { config.General.IsTutorialActive = true; }
    }

    static T Add<T>(GameObject root) where T : Component => Inspector.Add<T>(root.transform);

    [Fact]
    public void WithTheTutorialOffNoneOfItRuns() => WithTutorialOff(app =>
    {
        Play.Click("Game");
        Play.Frames(5);
        // With the tutorial off, no task entity is found and no tutorial view or tooltip exists.
        Assert.Null(Task(app, TutorialTaskCode.LocationChange));
        Assert.Null(Object.FindObjectOfType<TutorialView>());
        Assert.Null(Tooltip());
    });

    [Fact]
    public void ASectionRunsItsTasksInTurnThroughTheModelAndSavesWhatCompletes() => WithTutorialOff(app =>
    {
        var root = new GameObject("Test");
        // The root stays inactive while the components are wired, so none of them runs its
        // start-up code with its fields still unset.
        root.SetActive(false);
        var section = Add<TutorialTasksSection>(root);
        section.Code = TutorialSectionCode.Cave;
        var first = Inspector.Add<TutorialTask>(section);
        first.Code = TutorialTaskCode.CloseTooltip;
        var second = Inspector.Add<TutorialTask>(section);
        second.Code = TutorialTaskCode.ShopEntry;
        var begin = Add<ProxyTutorialCondition>(root);
        var firstDone = Add<ProxyTutorialCondition>(root);
        // Set assigns a field by name and returns the component, which allows chaining. The
        // section begins on the begin proxy and completes when all its tasks do. The first task
        // begins once the section runs and completes on firstDone. The second task begins when the
        // task before it completes.
        section.Set("_beginCondition", begin).Set("_completeCondition", Add<AllSectionTasksCompleteTutorialCondition>(root).Set("Section", section));
        first.Set("_beginCondition", Add<SectionIsRunningTutorialCondition>(root).Set("Section", section)).Set("_completeCondition", firstDone);
        second.Set("_beginCondition", second.gameObject.AddComponent<PreviousTaskCompleteTutorialCondition>());
        var events = new System.Collections.Generic.List<string>();
        app.model.Tutorial.OnSectionBegin += s => events.Add("begin " + s.Code);
        app.model.Tutorial.OnSectionComplete += s => events.Add("complete " + s.Code);
        app.model.Tutorial.OnTaskBegin += t => events.Add("begin " + t.Code);
        app.model.Tutorial.OnTaskComplete += t => events.Add("complete " + t.Code);
        root.SetActive(true);
        Play.Frames(1);

        // Completing a task whose section has not begun changes nothing.
        app.controller.Tutorial.CompleteTask(TutorialTaskCode.CloseTooltip, true);
        Assert.False(section.IsRunning || first.IsRunning || first.IsComplete);
        begin.CompleteCondition();
        Assert.True(section.IsRunning && first.IsRunning && !second.IsRunning);
        firstDone.CompleteCondition();
        Assert.True(first.IsComplete && second.IsRunning);
        // Completing the second task through the controller also completes the section.
        app.controller.Tutorial.CompleteTask(TutorialTaskCode.ShopEntry, true);
        Assert.True(section.IsComplete && !section.IsRunning);
        // Starting a section that is already complete must not run it again.
        app.controller.Tutorial.StartSection(TutorialSectionCode.Cave);
        Assert.False(section.IsRunning);
        Assert.Equal(new[] { "begin Cave", "begin CloseTooltip", "complete CloseTooltip", "begin ShopEntry", "complete ShopEntry", "complete Cave" }, events);
        Assert.Equal("{\"CompletedSections\":[2],\"CompletedTasks\":[0,3]}", PlayerPrefs.GetString(DataModel.TUTORIAL));
    });

    [Fact]
    public void ConditionsReportTheirChangesAndAnswerByTheirRules() => WithTutorialOff(app =>
    {
        var root = new GameObject("Test");
        root.SetActive(false);
        var a = Add<ProxyTutorialCondition>(root);
        var b = Add<ProxyTutorialCondition>(root);
        // The null entry is skipped: the group holds once a and b both hold.
        var all = Add<TutorialConditionsGroup>(root).Set("_tutorialConditions", new TutorialCondition[] { a, null, b });
        var any = Add<TutorialConditionsGroup>(root).Set("_tutorialConditions", new TutorialCondition[] { a, b });
        any.Mode = TutorialConditionsGroup.GroupMode.Any;
        var target = new GameObject("Target");
        target.SetActive(false);
        var active = Add<ObjectIsActiveTutorialCondition>(root);
        active.Target = target;
        var task = Add<TutorialTask>(root);
        task.Code = TutorialTaskCode.LocationChange;
        var anyTask = Add<TasksCompleteTutorialCondition>(root).Set("_tutorialTasks", new[] { task, null });
        anyTask.Mode = CheckMode.Any;
        var widget = Add<UIWidget>(root);
        var hidden = Add<UIWidgetVisibleTutorialCondition>(root);
        hidden.Widget = widget;
        hidden.Visible = false;
        var menu = Add<DoozyElementVisibleTutorialCondition>(root);
        menu.ElementName = "MainMenu";
        // Each of these lacks its target or task, or has only a null task, so each must report
        // unsatisfied.
        var invalid = new TutorialCondition[] { Add<ObjectIsActiveTutorialCondition>(root), Add<TaskCompleteTutorialCondition>(root),
            Add<TasksCompleteTutorialCondition>(root).Set("_tutorialTasks", new TutorialTask[] { null }) };
        root.SetActive(true);
        int updates = 0;
        all.OnUpdate += () => updates++;
        active.OnUpdate += () => updates++;

        Assert.False(all.IsSatisfied() || any.IsSatisfied());
        a.CompleteCondition();
        Assert.True(any.IsSatisfied() && !all.IsSatisfied());
        b.CompleteCondition();
        Assert.True(all.IsSatisfied());
        a.UncompleteCondition();
        Assert.False(all.IsSatisfied());
        target.SetActive(true);
        Assert.True(active.IsSatisfied());
        target.SetActive(false);
        Assert.False(active.IsSatisfied());
        // Five updates come from a completing, b completing and a uncompleting, seen through the
        // all group, plus the target being shown and then hidden.
        Assert.Equal(5, updates);

        Assert.All(invalid, c => Assert.False(c.IsSatisfied()));
        // In Any mode with entries task and null, the condition holds only once the task
        // completes.
        Assert.False(anyTask.IsSatisfied());
        task.CompleteTask();
        Assert.True(anyTask.IsSatisfied());
        Assert.False(hidden.IsSatisfied());
        // With Visible false, the condition holds only after the widget is hidden.
        widget.Hide(0);
        Assert.True(hidden.IsSatisfied());
        // The MainMenu element is visible at start and stops being visible once the Game menu
        // opens.
        Assert.True(menu.IsSatisfied());
        Play.Click("Game");
        Play.Frames(30);
        Assert.False(menu.IsSatisfied());
    });

    [Fact]
    public void GameConditionsHoldOnlyForTheModeStartedAndWaitForTheFoundItemsAndTheEnd() => WithTutorialOff(app =>
    {
        var root = new GameObject("Test");
        root.SetActive(false);
        var arcade = Add<GameModeStartedTutorialCondition>(root);
        arcade.gameMode = GameModeModel.Code.Arcade;
        var quest = Add<GameModeStartedTutorialCondition>(root);
        quest.gameMode = GameModeModel.Code.Quest;
        var found = Add<FirstObjectActivatedTutorialCondition>(root);
        var task = Add<TutorialTask>(root);
        task.Code = TutorialTaskCode.LocationChange;
        var ended = Add<AllObjectsActivatedTutorialCondition>(root);
        ended.code = TutorialTaskCode.LocationChange;
        root.SetActive(true);
        // The task is run directly so that the end condition can complete it.
        task.RunTask();

        Play.Click("Game");
        Play.Click("World1/Buttons/Play");
        Commands.Wait(0.5f);
        Play.Click("Alphabet/Buttons/Play");
        Commands.Wait(0.5f);
        Random.InitState(2); // a level whose items are above the water
        Play.Click("ArcadePage/Card1");
        Until(() => app.model.Game.IsPlaying);
        // Only the condition for the mode actually started, arcade, holds; the found and end
        // conditions do not yet.
        Assert.True(arcade.IsSatisfied());
        Assert.False(quest.IsSatisfied() || ended.IsSatisfied() || found.IsSatisfied());
        Assert.True(task.IsRunning);

        // The player turns to the wanted item and taps it, twice: each find generates the next item. The condition came
        // after the level's first item, so only the second find makes more than one that it counted.
        Commands.Wait(4);
        var controller = Object.FindObjectOfType<PlayerCharacterController>();
        for (int i = 1; i <= 2; i++)
        {
            Assert.False(found.IsSatisfied());
            var item = app.view.Game.Scene.InstantiatedByModel(app.model.Game.Status.NextFoundedItem);
            // The camera is aimed from the sphere's centre at the wanted item. The mouse look is
            // then re-initialised with that rotation before the tap at the screen centre.
            controller.cam.transform.rotation = Quaternion.LookRotation(item.transform.position - controller.GetComponent<TurnedAroundSphere>().SphereCenter.position);
            controller.mouseLook.Init(controller.transform, controller.cam.transform);
            Play.Frames(1);
            Commands.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
            Play.Frames(1);
            Assert.Equal(i, app.model.Game.Status.FoundedItems.Count);
        }
        Assert.True(found.IsSatisfied() && !ended.IsSatisfied());

        // After the key command, the end condition holds and the task it names is complete. The
        // arcade and found conditions stop holding.
        Commands.Key("W+G");
        Assert.True(ended.IsSatisfied() && task.IsComplete);
        Assert.False(arcade.IsSatisfied() || found.IsSatisfied());
        Commands.Wait(6);
        Play.Click("Victory/Next");
        // In the next level, the arcade condition holds again, while the end and found conditions
        // start over unsatisfied.
        Until(() => app.model.Game.IsPlaying);
        Assert.True(arcade.IsSatisfied());
        Assert.False(ended.IsSatisfied() || found.IsSatisfied());
    });
}
