// The tutorial's part of _entry (issue "Tutorial: guided sections and tasks"): its sections and tasks with their begin and
// complete conditions. They live in _entry, so a section outlasts the scene changes it spans and one section can wait for
// another; each scene's TutorialView (UIScene.Tutorial.cs, GameHost.Tutorial.cs) shows them through the scene's task
// entities. Built only while Configuration.General.IsTutorialActive is on.
//   Game: the worlds menu shows -> LocationChange (until an arrow changes the world or the menu is left), then, in the first
//         quest level once the start countdown is over, CloseTooltipQuestBuff (two taps, or the level's end).
//   Cave: once Game is complete -> CloseTooltip (two taps). Both run from then on: the menu shows a way to the cave, and
//         the cave UI's TutorialView shows them when the player enters (it replays the begin of what already runs).
//   Shop: the main menu shows after Cave is complete -> ShopEntry (until the shop shows), then ShopChangeCrystals (a swipe).
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        static partial void BuildTutorialParts(App app)
        {
            if (!GameHost.IsTutorialActive(app)) return;
            // Inactive while it is wired: the conditions read their fields in Awake.
            var root = Object("Tutorial", app.transform);
            root.SetActive(false);

            var game = Section(root.transform, TutorialSectionCode.Game);
            var location = Task(game, TutorialTaskCode.LocationChange);
            var buff = Task(game, TutorialTaskCode.CloseTooltipQuestBuff);
            Begin(game, Visible(game, "Worlds", true));
            Complete(game, Add<AllSectionTasksCompleteTutorialCondition>(game, "Complete").Set("Section", game));
            Begin(location, Running(location, game));
            Complete(location, Visible(location, "Worlds", false));
            var player = Add<ObjectIsActiveTutorialCondition>(buff, "PlayerActive");
            player.Target = app.view.Game.Player.gameObject;
            var quest = Add<GameModeStartedTutorialCondition>(buff, "QuestStarted");
            quest.gameMode = GameModeModel.Code.Quest;
            Begin(buff, Group(buff, TutorialConditionsGroup.GroupMode.All,
                Add<PreviousTaskCompleteTutorialCondition>(buff, "Previous"), quest, player, Visible(buff, "StartScreen", true)));
            Complete(buff, Add<AllObjectsActivatedTutorialCondition>(buff, "GameEnded").Set("code", TutorialTaskCode.CloseTooltipQuestBuff));

            var cave = Section(root.transform, TutorialSectionCode.Cave);
            var tooltip = Task(cave, TutorialTaskCode.CloseTooltip);
            Begin(cave, Completed(cave, TutorialSectionCode.Game));
            Complete(cave, Add<TaskCompleteTutorialCondition>(cave, "Complete").Set("TutorialTask", tooltip));
            Begin(tooltip, Running(tooltip, cave));

            var shop = Section(root.transform, TutorialSectionCode.Shop);
            var entry = Task(shop, TutorialTaskCode.ShopEntry);
            var crystals = Task(shop, TutorialTaskCode.ShopChangeCrystals);
            Begin(shop, Group(shop, TutorialConditionsGroup.GroupMode.All, Completed(shop, TutorialSectionCode.Cave), Visible(shop, "MainMenu", true)));
            Complete(shop, Add<TasksCompleteTutorialCondition>(shop, "Complete").Set("_tutorialTasks", new[] { entry, crystals }).Set("Mode", CheckMode.All));
            Begin(entry, Running(entry, shop));
            Complete(entry, Visible(entry, "Shop", true));
            Begin(crystals, Add<PreviousTaskCompleteTutorialCondition>(crystals, "Previous"));

            root.SetActive(true);
        }

        static TutorialTasksSection Section(Transform parent, TutorialSectionCode code)
        {
            var section = Add<TutorialTasksSection>(parent, code + "Section");
            section.Code = code;
            return section;
        }

        static TutorialTask Task(TutorialTasksSection section, TutorialTaskCode code)
        {
            var task = Add<TutorialTask>(section, code.ToString());
            task.Code = code;
            return task;
        }

        static void Begin<T>(TutorialTaskEntity<T> entity, TutorialCondition condition) => entity.Set("_beginCondition", condition);

        static void Complete<T>(TutorialTaskEntity<T> entity, TutorialCondition condition) => entity.Set("_completeCondition", condition);

        static TutorialCondition Visible(Component owner, string element, bool visible)
        {
            var condition = Add<DoozyElementVisibleTutorialCondition>(owner, element + (visible ? "Visible" : "Hidden"));
            condition.ElementName = element;
            condition.Visible = visible;
            return condition;
        }

        static TutorialCondition Running(Component owner, TutorialTasksSection section)
        {
            return Add<SectionIsRunningTutorialCondition>(owner, "SectionRunning").Set("Section", section);
        }

        static TutorialCondition Completed(Component owner, TutorialSectionCode code)
        {
            var condition = Add<TutorialSectionCompletedCondition>(owner, code + "Completed");
            condition.TaskRequired = code;
            return condition;
        }

        static TutorialCondition Group(Component owner, TutorialConditionsGroup.GroupMode mode, params TutorialCondition[] conditions)
        {
            var group = Add<TutorialConditionsGroup>(owner, "Conditions").Set("_tutorialConditions", conditions);
            group.Mode = mode;
            return group;
        }
    }
}
