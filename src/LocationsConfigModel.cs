/*
 * Derives limits and unlock rules for locations: how many spawn points a map needs for a mode and
 * difficulty, what each quest location costs, and which locations start unlocked. A location
 * counts as unlocked by default exactly when every part of its map cost is zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LocationsConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private Configuration _configFile;

    public Configuration Config { get { return _configFile; } }

    /// <summary>
    /// Adds items, items times trash, and max crystals for the chosen mode, with non-Quest modes
    /// using Arcade settings. For example, 10 items, trash 2 and 5 crystals give 10 + 20 + 5 = 35.
    /// </summary>
    public int GetMaxSpawnPointsCount(GameModeModel.Code gameMode, int difficultyNumber)
    {
        int maxPointsCount = 0;
        if (gameMode == GameModeModel.Code.Quest)
        {
            maxPointsCount =
                  Config.Quest.Difficulties.Objects.
                    GetSettingsByDifficulty(difficultyNumber) +
                  Config.Quest.Difficulties.Objects.
                    GetSettingsByDifficulty(difficultyNumber) *
                  Config.Quest.Difficulties.Trash.
                    GetSettingsByDifficulty(difficultyNumber) +
                  Config.Quest.Difficulties.Crystals.
                    GetSettingsByDifficulty(difficultyNumber).MaxCrystals;
        }
        else
        {
            maxPointsCount =
                  Config.Arcade.Difficulties.Objects.
                    GetSettingsByDifficulty(difficultyNumber) +
                  Config.Arcade.Difficulties.Objects.
                    GetSettingsByDifficulty(difficultyNumber) *
                  Config.Arcade.Difficulties.Trash.
                    GetSettingsByDifficulty(difficultyNumber) +
                  Config.Arcade.Difficulties.Crystals.
                    GetSettingsByDifficulty(difficultyNumber).MaxCrystals;
        }
        // The configured MaxSpawnPointsCount acts as a floor, not a cap: the result never goes
        // below it.
        return (maxPointsCount > Config.Objects.MaxSpawnPointsCount) ?
                maxPointsCount : Config.Objects.MaxSpawnPointsCount;
    }
    public CostParameters GetUnlockCost(Locations location)
    {
        return Config.Quest.Maps.Cost.GetCostByLocation(location).ToCostParameters;
    }
    /// <summary>
    /// All four currencies must be zero, so a cost of a single coin keeps the location locked at
    /// the start.
    /// </summary>
    public bool IsUnlockedByDefault(Locations location)
    {
        CostParameters cost = GetUnlockCost(location);
        return (cost.RedCrystals == 0 && cost.BlueCrystals == 0 &&
                       cost.GreenCrystals == 0 && cost.Coins == 0);
    }

    /// <summary>
    /// Skips Locations.None and Locations.Cavern, which has no map cost. ToArray evaluates the
    /// filter once, at call time.
    /// </summary>
    public IEnumerable<Locations> GetUnlockedByDefaultLocations()
    {
        return System.Enum.GetValues(typeof(Locations)).Cast<Locations>().
                     Where(l => l != Locations.None && l != Locations.Cavern && IsUnlockedByDefault(l)).ToArray();
    }
}
