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
        public const string HudScene = "HUD";
        public const int TreasurePointsCount = 30;
        const int QuestSpawnPointsCount = 40;

        internal static readonly GameModeModel.Code[] LevelModes = { GameModeModel.Code.Arcade, GameModeModel.Code.Quest };
        internal static readonly Locations[] Worlds =
            { Locations.World1, Locations.World2, Locations.World3, Locations.World4, Locations.World5, Locations.World6 };

        public static string LocationScene(GameModeModel.Code mode, Locations location) => mode + " " + location;

        static partial void RegisterLevelScenes()
        {
            SceneManager.Register(HudScene, BuildHud);
            foreach (var mode in LevelModes)
                foreach (var world in Worlds)
                {
                    var (m, w) = (mode, world);
                    SceneManager.Register(LocationScene(m, w), () => BuildLocation(m, w));
                }
        }

        static void BuildLocation(GameModeModel.Code mode, Locations world)
        {
            var root = Object(LocationScene(mode, world));
            Location location = mode == GameModeModel.Code.Arcade
                ? root.AddComponent<ArcadeLocation>() : (Location)root.AddComponent<QuestLocation>();

            Component spawner;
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
        }

        /// <summary>A point on a circle round the player start, at a height that varies with its index.</summary>
        static SpawnPointView Point(Transform parent, string name, int index)
        {
            var point = Add<SpawnPointView>(parent, name);
            float angle = index * 2.4f;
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
            timer.TimerView = Add<StartTimerUIView>(timer, "Timer");
            timer.TimerView.ScalableRect = timer.TimerView.GetComponent<RectTransform>();
            timer.TimerView.ScaleAmount = 1.5f;
            timer.TimerView.TimerText = Add<Text>(timer.TimerView, "Count");

            var startScreen = UIScene.Panel<StartScreenPanel>(panels, "StartScreen", TopWidgetElement.Other);
            startScreen.IsTopPanelShowing = false;
            startScreen.ScalableWidget = Object("Start", startScreen.transform, true).GetComponent<RectTransform>();
            Add<Text>(startScreen.ScalableWidget, "Text").text = "START";

            BuildHudParts(canvas, panels);
        }

        // The HUD's further panels (the main HUD, pause, results), in a file of their own.
        static partial void BuildHudParts(Canvas canvas, Transform panels);
    }
}
