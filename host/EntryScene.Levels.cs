// _entry's part for choosing and loading a level: GameModel's game modes, the locations of each mode
// with their difficulties, and ScenesModel's HUD and location scene names.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        /// <summary>
        /// Builds the level data in steps: game modes, each mode's locations, the treasure count,
        /// the power-up objects, the player's rigidbody and head, then the scene list.
        /// </summary>
        static partial void BuildLevelParts(App app)
        {
            var game = app.model.Game;
            // One GameModeModel child per code in GameHost.LevelModes, kept in that order, becomes
            // GameModel's gameModes array.
            game.Set("gameModes", GameHost.LevelModes.Select(code =>
            {
                var mode = Add<GameModeModel>(game, code + " mode");
                mode.code = code;
                return mode;
            }).ToArray());

            var locations = game.Scene.Locations;
            locations.Set("_locations", GameHost.LevelModes.Select(code =>
            {
                var models = GameHost.Worlds.Select(world => Location(locations, code, world)).ToArray();
                // DefaultLocation is the first world's model, so an empty GameHost.Worlds would
                // throw here.
                return new LocationsModel.LocationsByMode { GameMode = code, Locations = models, DefaultLocation = models[0] };
            }).ToArray());

            // Treasure point ids fall below this count; each location scene holds as many treasure points.
            app.model.Data.Treasures.MaxTreasuresIndexes = GameHost.TreasurePointsCount;

            // The power-ups a level's HUD and start read.
            var powerUps = game.PowerUps;
            // Each power-up is a child of PowerUps named after its buff, with its display name
            // under Game/Buffs/.
            Add<TimerFreezePowerUp>(powerUps, "Timer").Set("_displayName", "Game/Buffs/Timer");
            Add<HiddenTooltipPowerUp>(powerUps, "Objects").Set("_displayName", "Game/Buffs/Objects");
            Add<MoveSpeedPowerUp>(powerUps, "Speed").Set("_displayName", "Game/Buffs/Speed");
            Add<CrystallsShowPowerUp>(powerUps, "Treasures").Set("_displayName", "Game/Buffs/Treasures");
            Add<DoublePowerUp>(powerUps, "Double").Set("_displayName", "Game/Buffs/Double");
            Add<HidePowerUp>(powerUps, "Hide").Set("_displayName", "Game/Buffs/Hide");

            // The player that a level places at the location's start.
            var player = app.view.Game.Player;
            // The control part sets this rigidbody's drag and the GvrHead's angle limits, so it
            // needs these components to exist first.
            player.PlayeRigidbody = player.gameObject.AddComponent<Rigidbody>();
            player.Set("_head", player.PlayerCamera.gameObject.AddComponent<GvrHead>());

            // One entry per mode and world pair, modes outer: with 2 modes and 3 worlds there are
            // 6 entries, each using the same scene name that Location gives its model.
            var scenes = new List<LocationSceneInfo>();
            foreach (var code in GameHost.LevelModes)
                foreach (var world in GameHost.Worlds)
                    scenes.Add(new LocationSceneInfo { GameMode = code, Location = world, Scene = GameHost.LocationScene(code, world) });
            app.model.Scenes.Set("_hudScene", GameHost.HudScene).Set("_locationScenes", scenes);
        }

        static LocationModel Location(LocationsModel parent, GameModeModel.Code code, Locations world)
        {
            var location = Add<LocationModel>(parent, code + " " + world);
            location.Location = world;
            location.sceneName = GameHost.LocationScene(code, world);
            // Three difficulties, numbered 1 to 3 and named Difficulty1 to Difficulty3, each
            // carrying the location's mode code.
            return location.Set("_gameMode", code).Set("difficultyModels", Enumerable.Range(1, 3).Select(number =>
            {
                var difficulty = Add<DifficultyModel>(location, "Difficulty" + number);
                difficulty.Number = number;
                difficulty.GameMode = code;
                return difficulty;
            }).ToArray());
        }
    }
}
