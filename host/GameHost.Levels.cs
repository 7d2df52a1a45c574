// The scenes of a level: the HUD scene, and one scene per game mode and location that ScenesModel
// lists, all made by one builder: the Location with its player start, spawner (quest: spawn points
// to pick from; arcade: the spheres between which points are made), treasure points and skybox.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class GameHost
    {
        /// <summary>
        /// The name the HUD's builder is registered under; whatever loads the HUD must ask for this
        /// exact string.
        /// </summary>
        public const string HudScene = "HUD";
        /// <summary>
        /// Every location gets thirty treasure points, with indexes 0 to 29.
        /// </summary>
        public const int TreasurePointsCount = 30;
        /// <summary>
        /// Only quest locations get these forty spawn points; arcade locations make their points
        /// between two spheres instead.
        /// </summary>
        const int QuestSpawnPointsCount = 40;

        /// <summary>
        /// Two modes times the six worlds below gives twelve location scenes.
        /// </summary>
        internal static readonly GameModeModel.Code[] LevelModes = { GameModeModel.Code.Arcade, GameModeModel.Code.Quest };
        internal static readonly Locations[] Worlds =
            { Locations.World1, Locations.World2, Locations.World3, Locations.World4, Locations.World5, Locations.World6 };

        /// <summary>
        /// Both registering and building name the scene this way, for example "Quest World3", so
        /// the two always agree.
        /// </summary>
        public static string LocationScene(GameModeModel.Code mode, Locations location) => mode + " " + location;

        static partial void RegisterLevelScenes()
        {
            // The HUD is registered once, apart from the per-mode, per-world location scenes.
            SceneManager.Register(HudScene, BuildHud);
            // Each foreach iteration has its own mode and world variables, so every lambda builds
            // its own scene, not the last pair.
            foreach (var mode in LevelModes)
                foreach (var world in Worlds)
                    SceneManager.Register(LocationScene(mode, world), () => BuildLocation(mode, world));
        }

        static void BuildLocation(GameModeModel.Code mode, Locations world)
        {
            // The root object carries the scene's own name.
            var root = Object(LocationScene(mode, world));
            // The cast gives the conditional one type, Location. Arcade gets an ArcadeLocation and
            // every other mode a QuestLocation.
            Location location = mode == GameModeModel.Code.Arcade
                ? root.AddComponent<ArcadeLocation>() : (Location)root.AddComponent<QuestLocation>();

            Component spawner;
            // In arcade the spawner is the sphere component. In quest it is the Transform holding
            // the points. Both go into the same _spawner slot as a Component.
            if (mode == GameModeModel.Code.Arcade)
            {
                var spheres = Add<SpherePointsSpawner>(root.transform, "Spawner");
                spheres.InnerSphere = Add<SphereCollider>(spheres, "Inner");
                spheres.OuterSphere = Add<SphereCollider>(spheres, "Outer");
                spawner = spheres;
            }
            else
            {
                spawner = Object("Spawner", root.transform).transform;
                for (int i = 0; i < QuestSpawnPointsCount; i++)
                    Point(spawner.transform, "SpawnPoint" + i, i);
            }
            var treasures = Object("Treasures", root.transform).transform;
            var start = Object("PlayerStart", root.transform).transform;
            location.Set("_spawner", spawner).Set("_playerStart", start)
                .Set("_treasuresPoints", Enumerable.Range(0, TreasurePointsCount).Select(i => Point(treasures, "Treasure" + i, i)).ToArray())
                .Set("_skybox", new Material { name = world + " sky" });
            // Play parts are built before control parts. A partial method with no implementation
            // has its call removed, so a missing part file leaves the scene without those objects.
            BuildLocationPlayParts(location, mode, world);
            BuildLocationControlParts(location, mode, world);
        }

        // Each issue's objects in a location scene, in a file of its own (GameHost.<Part>.cs).
        static partial void BuildLocationPlayParts(Location location, GameModeModel.Code mode, Locations world);
        static partial void BuildLocationControlParts(Location location, GameModeModel.Code mode, Locations world);

        /// <summary>A point on a circle round the player start, at a height that varies with its index.</summary>
        static SpawnPointView Point(Transform parent, string name, int index)
        {
            // The position is set in world space after parenting, so it doesn't depend on where
            // the parent sits.
            var point = Add<SpawnPointView>(parent, name);
            // Each step turns 2.4 radians, about 137.5 degrees, so consecutive points spread round
            // the circle instead of bunching.
            float angle = index * 2.4f;
            // Radius 15 round the world origin, with height 1 to 5 cycling every five indexes.
            // Index 0 sits at (15, 1, 0) and index 7 at height 3.
            point.transform.position = new Vector3(Mathf.Cos(angle) * 15f, 1 + index % 5, Mathf.Sin(angle) * 15f);
            return point;
        }

        /// <summary>The HUD: a canvas with the game's panels (hidden until shown).</summary>
        static void BuildHud()
        {
            var canvas = Object("HUD Canvas", null, true).AddComponent<Canvas>();
            Add<Camera>(canvas, "HUDCamera");
            var panels = Object("Panels", canvas.transform, true).transform;

            var timer = UIScene.Panel<StartTimerPanel>(panels, "StartTimer", TopWidgetElement.Other);
            timer.IsTopPanelShowing = false;
            var count = Object("Timer", timer.transform, true);
            count.AddComponent<DoozyUI.UIElement>().elementName = "StartTimerCount";
            timer.TimerView = count.AddComponent<StartTimerUIView>();
            timer.TimerView.ScalableRect = count.GetComponent<RectTransform>();
            timer.TimerView.ScaleAmount = 1.5f;
            timer.TimerView.TimerText = Add<Text>(timer.TimerView, "Count");

            var startScreen = UIScene.Panel<StartScreenPanel>(panels, "StartScreen", TopWidgetElement.Other);
            startScreen.IsTopPanelShowing = false;
            // Objects whose RectTransform is read are made with the third argument true.
            // GetComponent returns null when there is none.
            startScreen.ScalableWidget = Object("Start", startScreen.transform, true).GetComponent<RectTransform>();
            Add<Text>(startScreen.ScalableWidget, "Text").text = "START";

            // The main HUD comes first, then each issue's HUD parts. Any part whose file is absent
            // is skipped, as with the location parts.
            MainHud(panels);
            BuildHudParts(canvas, panels);
            BuildHudControlParts(canvas, panels);
            BuildHudBuffParts(canvas, panels);
            BuildHudRouletteParts(canvas, panels);
            BuildHudTutorialParts(canvas, panels);
        }

        /// <summary>The main HUD, with the widgets it sets up when a game starts: the wanted item, buffs,
        /// timer, coins, crystals, distance indicator, control mode and pause buttons.</summary>
        static void MainHud(Transform panels)
        {
            var hud = UIScene.Panel<MainHUDPanel>(panels, "MainHUD", TopWidgetElement.Other);
            hud.IsTopPanelShowing = false;

            var items = hud.ItemsPanel = Add<UIFoundItemsPanel>(hud, "Items");
            // Another object made with true, because its RectTransform is taken.
            items.CardPlaceRect = Object("Cards", items.transform, true).GetComponent<RectTransform>();
            items.NextItemImage = Add<Image>(items, "Next");
            items.FoundText = Add<Text>(items, "Found");
            var cell = Add<UIItemCell>(items, "Wanted");
            cell.gameObject.AddComponent<Animator>();
            cell.ItemImage = Add<Image>(cell, "Image");
            cell.DissolveImage = Add<Image>(cell, "Dissolve");
            // The wanted cell is a child of the items panel and is also handed to it through
            // _itemCell.
            items.Set("_itemCell", cell);

            hud.BuffsView = Add<BuffsUIView>(hud, "Buffs");
            var timer = hud.TimerView = Add<TimerUIView>(hud, "Timer");
            timer.Set("_timerText", Add<Text>(timer, "Time")).Set("_textOutline", Add<Outline>(timer, "Outline"));
            timer.Effects = Add<TimerUIEffectsView>(timer, "Effects");
            var flame = Object("Flame", timer.transform, true);
            flame.AddComponent<ParticleSystem>();
            // The flame's RectTransform serves as the effect prefab, so the flame is made with
            // true. The explosion below isn't.
            timer.Effects.UIEffectPrefab = flame.GetComponent<RectTransform>();
            timer.ExplosionEffect = Object("Explosion", timer.transform);

            var coins = hud.CoinsWidget = Add<UICoinsWidget>(hud, "Coins");
            coins.CoinsText = UIScene.Currency(coins, "CoinsText");
            coins.ScalableObject = coins.CoinsText.GetComponent<RectTransform>();
            // Picked-up coins and crystals fly to their counters, as in the cave's HUD.
            coins.MoveDuration = 0.5f;
            coins.BlinkTime = 0.3f;
            coins.IncomePosition = coins.CoinsText.transform;
            // Each widget gets a fresh list of the two curves from Eases.
            coins.RandomEases = UIScene.Eases();
            var crystals = hud.CrystalsPanelAll = Add<UIMenuCrystalsIndicator>(hud, "Crystals");
            crystals.MoveDuration = 0.5f;
            crystals.BlinkTime = 0.3f;
            crystals.RandomEases = UIScene.Eases();
            crystals.RedCrystalsCount = UIScene.Currency(crystals, "Red");
            crystals.BlueCrystalsCount = UIScene.Currency(crystals, "Blue");
            crystals.GreenCrystalsCount = UIScene.Currency(crystals, "Green");

            // The slider and rainbow hang under the HUD panel itself, not under the indicator
            // they're handed to.
            hud.SliderIndicator = Add<UIObjectsSliderIndicator>(hud, "Indicator")
                .Set("_slider", Object("Slider", hud.transform, true).GetComponent<RectTransform>())
                .Set("_rainbow", Object("Rainbow", hud.transform, true).GetComponent<RectTransform>());
            hud.ControlModeButton = Add<UIControlModeButton>(hud, "ControlMode");
            hud.PauseButton = Add<DoozyUI.UIButton>(hud, "Pause");
            // The pause button's click goes straight to the panel's handler.
            hud.PauseButton.OnClick.AddListener(hud.OnPauseBtnClick);
            hud.NotEnoughCrystalsWidget = Add<UIWidget>(hud, "NotEnoughCrystals");
        }

        // The HUD's further panels (the main HUD, pause, results), in a file of their own.
        static partial void BuildHudParts(Canvas canvas, Transform panels);
        static partial void BuildHudControlParts(Canvas canvas, Transform panels);
        static partial void BuildHudBuffParts(Canvas canvas, Transform panels);
        static partial void BuildHudRouletteParts(Canvas canvas, Transform panels);
    }
}
