// The tutorial's parts of the UI scene and the cave-UI scene (issue "Tutorial: guided sections and tasks"): the tutorial
// tooltip (UITutorialTooltipWidget), the task entities that the tasks of EntryScene.Tutorial.cs drive here, and a
// TutorialView whose section and task views call them, as the inspector wires their UnityEvents. The UI scene: the worlds
// menu's LocationChange (a tooltip; an arrow completes it, as leaving the menu does), while the Cave section runs a screen
// whose button goes to the cave, ShopEntry (a tutorial shop button in place of the real one, a tooltip) and
// ShopChangeCrystals (a hint over the shop that a PlayMaker FSM shows and hides through TutorialTaskAction; a swipe
// completes it). The cave UI: CloseTooltip (screen, buttons, control, altar and touch blocked, a tooltip that two taps
// close) and, for the whole Cave section, the portal locked.
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        static partial void BuildTutorial(Canvas canvas, Transform panels)
        {
            if (!GameHost.IsTutorialActive(null)) return;
            var tooltip = TutorialTooltip(canvas.transform);
            var root = Object("Tutorial", canvas.transform, true);
            root.SetActive(false);
            var top = canvas.GetComponentInChildren<UITopWidget>(true);

            var location = Add<LocationChangeTutorialTaskEntity>(root.transform, "LocationChange");
            location.TutorialTaskCode = TutorialTaskCode.LocationChange;
            var worlds = canvas.GetComponentInChildren<UILocationsWidget>(true);
            foreach (var name in new[] { "Next", "Previous" })
                worlds.transform.Find(name).GetComponent<Button>().onClick.AddListener(location.CompleteTask);
            TaskView(root, TutorialTaskCode.LocationChange,
                () => tooltip.Show("Tutorial/Worlds/Main", "Tutorial/Worlds/Secondary"), tooltip.Hide);

            // While the Cave section runs, a screen here leads to the cave, where its task shows.
            var cave = Add<CloseTooltipQuestBuffTutorialEntity>(root.transform, "CaveEntry");
            cave.TutorialTaskCode = TutorialTaskCode.CloseTooltip;
            cave.EntryCaveTaskScreen = Object("CaveEntryScreen", canvas.transform, true).GetComponent<RectTransform>();
            cave.EntryCaveTaskScreen.gameObject.SetActive(false);
            Add<Text>(cave.EntryCaveTaskScreen, "Hint").text = I2.Loc.ScriptLocalization.Get("Tutorial/Cave/Entry");
            Button(cave.EntryCaveTaskScreen, "TutorialCave", cave.GoToCave);
            var section = Add<TutorialSectionView>(root.transform, "CaveSection");
            section.Code = TutorialSectionCode.Cave;
            section.OnSectionBegin = Event(cave.ShowTaskScreen);
            section.OnSectionComplete = Event(cave.HideTaskScreen);

            var entry = Add<ShopEntryTutorialTaskEntity>(root.transform, "ShopEntry");
            entry.TutorialTaskCode = TutorialTaskCode.ShopEntry;
            entry.TutorialTooltipWidget = tooltip;
            entry.MainTextLocalizationKey = "Tutorial/Shop/Main";
            entry.SecondaryTextLocalizationKey = "Tutorial/Shop/Secondary";
            entry.RealShopButton = top.MainUITopElements.transform.Find("Shop").gameObject.AddComponent<DoozyUI.UIButton>();
            entry.EntryShopTaskScreen = Object("ShopEntryScreen", canvas.transform, true).GetComponent<RectTransform>();
            entry.EntryShopTaskScreen.gameObject.SetActive(false);
            Button(entry.EntryShopTaskScreen, "TutorialShop", top.OnShopBtnHandler);
            TaskView(root, TutorialTaskCode.ShopEntry,
                () => { entry.ShowTaskScreen(); entry.ShowTooltipWidget(); },
                () => { entry.HideTaskScreen(); entry.HideTooltipWidget(); });

            var crystals = Add<ShopChangeCrystalsTutorialEntity>(root.transform, "ShopChangeCrystals");
            crystals.TutorialTaskCode = TutorialTaskCode.ShopChangeCrystals;
            crystals.RealShopButton = top.OtherUITopElements.transform.Find("Shop").gameObject.AddComponent<DoozyUI.UIButton>();
            crystals.EntryShopTaskScreen = Object("ShopCrystalsScreen", canvas.transform, true).GetComponent<RectTransform>();
            crystals.EntryShopTaskScreen.gameObject.SetActive(false);
            Add<Text>(crystals.EntryShopTaskScreen, "Hint").text = I2.Loc.ScriptLocalization.Get("Tutorial/Shop/Swipe");
            var view = TaskView(root, TutorialTaskCode.ShopChangeCrystals, null, null);
            // The hint's state machine: it waits for the task to begin, shows the hint until the task completes, then hides it.
            var fsm = crystals.gameObject.AddComponent<PlayMakerFSM>();
            fsm.Fsm.States.Add(new FsmState("Waiting").With(Watch(view, "BEGIN", "COMPLETE")).On("BEGIN", "Hinting").On("COMPLETE", "Done"));
            fsm.Fsm.States.Add(new FsmState("Hinting").With(new GameHost.Call(crystals.ShowTaskScreen), Watch(view, null, "COMPLETE")).On("COMPLETE", "Done"));
            fsm.Fsm.States.Add(new FsmState("Done").With(new GameHost.Call(crystals.HideTaskScreen)));

            root.AddComponent<TutorialView>();
            root.SetActive(true);
        }

        static TutorialTaskAction Watch(TutorialTaskView view, string begin, string complete)
        {
            return new TutorialTaskAction
            {
                gameObject = new FsmOwnerDefault { GameObject = view.gameObject },
                beginEvent = begin == null ? null : new FsmEvent(begin),
                completeEvent = new FsmEvent(complete),
            };
        }

        /// <summary>The cave UI's tutorial: the CloseTooltip task's entity, its views and the blocks it raises.</summary>
        static partial void BuildCaveTutorial(Canvas canvas, Transform panels)
        {
            if (!GameHost.IsTutorialActive(null)) return;
            var tooltip = TutorialTooltip(canvas.transform);
            var root = Object("Tutorial", canvas.transform, true);
            root.SetActive(false);
            var entity = Add<CloseTooltipTutorialTaskEntity>(root.transform, "CloseTooltip");
            entity.TutorialTaskCode = TutorialTaskCode.CloseTooltip;
            entity.TutorialTooltipWidget = tooltip;
            entity.MainTextLocalizationKey = "Tutorial/Cave/Main";
            entity.SecondaryTextLocalizationKey = "Tutorial/Cave/Secondary";
            entity.ButtonsBlock = Block(canvas, "ButtonsBlock");
            entity.ScreenBlock = Block(canvas, "ScreenBlock");
            Button(entity.ScreenBlock, "TutorialScreen", entity.OnScreenClick);

            var section = Add<TutorialSectionView>(root.transform, "CaveSection");
            section.Code = TutorialSectionCode.Cave;
            section.OnSectionBegin = Event(entity.LockPortal);
            section.OnSectionComplete = Event(entity.UnlockPortal);
            TaskView(root, TutorialTaskCode.CloseTooltip,
                () =>
                {
                    entity.BlockScreen(); entity.BlockButtons(); entity.FreezeControl(); entity.LockAltar(); entity.LockLeanTouch();
                    entity.ShowTooltipWidget();
                },
                () =>
                {
                    entity.HideTooltipWidget(); entity.UnlockScreen(); entity.UnlockButtons(); entity.ReleaseControl();
                    entity.UnlockAltar(); entity.UnlockLeanTouch();
                });
            root.AddComponent<TutorialView>();
            root.SetActive(true);
        }

        static partial void BuildCaveTutorial(Canvas canvas, Transform panels);

        internal static TutorialTaskView TaskView(GameObject root, TutorialTaskCode code, UnityAction begin, UnityAction complete)
        {
            var view = Add<TutorialTaskView>(root.transform, code + "View");
            view.Code = code;
            view.OnTaskBegin = Event(begin);
            view.OnTaskComplete = Event(complete);
            return view;
        }

        static UnityEvent Event(UnityAction action)
        {
            var e = new UnityEvent();
            if (action != null) e.AddListener(action);
            return e;
        }

        /// <summary>A block (hidden at start): a see-through raycast target over the whole screen, drawn over what the canvas
        /// holds before it, so a touch on a button under it reaches the block.</summary>
        internal static RectTransform Block(Canvas canvas, string name)
        {
            var image = Rect<Image>(canvas, name);
            image.raycastTarget = true;
            image.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            image.gameObject.SetActive(false);
            return image.rectTransform;
        }

        /// <summary>The tooltip: a fading background holding the dragon and the bubble with its two labels (hidden at start).</summary>
        internal static UITutorialTooltipWidget TutorialTooltip(Transform parent)
        {
            var go = Object("TutorialTooltip", parent, true);
            go.SetActive(false);
            var tooltip = go.AddComponent<UITutorialTooltipWidget>();
            tooltip.BgWidget = Add<UIWidget>(tooltip, "Background");
            tooltip.DragonWidget = Object("Dragon", tooltip.BgWidget.transform, true).GetComponent<RectTransform>();
            tooltip.BubbleWidget = Object("Bubble", tooltip.BgWidget.transform, true).GetComponent<RectTransform>();
            tooltip.MainLabel = Add<Text>(tooltip.BubbleWidget, "Main");
            tooltip.SecondaryLabel = Add<Text>(tooltip.BubbleWidget, "Secondary");
            go.SetActive(true);
            return tooltip;
        }
    }
}
