/*
 * Provides object spawning and reward values per mode and difficulty from the Configuration asset,
 * plus object costs. Arcade reads Arcade settings and every other mode reads Quest settings.
 * Crystal counts are delegated to the nested CrystalsConfigModel. Coin rewards combine a
 * configured base, a random offset and the current game status multiplier.
 */
using UnityEngine;

public class ObjectsConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private Configuration _configFile;
    [SerializeField] private ShellsConfigModel _shells;
    [SerializeField] private CrystalsConfigModel _crystals;
    public Configuration Config { get { return _configFile; } }
    public ShellsConfigModel Shells { get { return _shells; } }
    public CrystalsConfigModel Crystals { get { return _crystals; } }

    /// <summary>
    /// GetCost returns the raw ObjectCost, while GetItemsUnlockCost returns the same entry
    /// converted with ToCostParameters.
    /// </summary>
    public ObjectCost GetCost(ItemType type)
    {
        return Config.Objects.Cost.GetCostByEnum(type);
    }

    public int GetSpawnedItemsCount(DifficultyModel difficult, GameModeModel.Code gameMode)
    {
        return (gameMode == GameModeModel.Code.Arcade) ?
            Config.Arcade.Difficulties.Objects.
            GetSettingsByDifficulty(difficult.Number) :
            Config.Quest.Difficulties.Objects.
            GetSettingsByDifficulty(difficult.Number);
    }

    public int GetSpawnedTrashCount(DifficultyModel difficult, GameModeModel.Code gameMode)
    {
        return (gameMode == GameModeModel.Code.Arcade) ?
            Config.Arcade.Difficulties.Trash.
            GetSettingsByDifficulty(difficult.Number) :
            Config.Quest.Difficulties.Trash.
            GetSettingsByDifficulty(difficult.Number);
    }

    public int GetSpawnedCrystalsCount(int difficulty, GameModeModel.Code gameMode)
    {
        return _crystals.GetSpawnedCount(difficulty, gameMode);
    }

    /// <summary>
    /// Rolls MaxCrystals trials at Chance percent using the Crystals difficulty settings, the same
    /// computation as CrystalsConfigModel.GetSpawnedCount.
    /// </summary>
    public int GetSpawnedCoinsCount(int difficulty, GameModeModel.Code gameMode)
    {
        int maxCrystals = 0;
        int chance = 0;

        if (gameMode == GameModeModel.Code.Arcade)
        {
            maxCrystals = Config.Arcade.Difficulties.Crystals.
                GetSettingsByDifficulty(difficulty).MaxCrystals;
            chance = Config.Arcade.Difficulties.Crystals.
                GetSettingsByDifficulty(difficulty).Chance;
        }
        else
        {
            maxCrystals = Config.Quest.Difficulties.Crystals.
                GetSettingsByDifficulty(difficulty).MaxCrystals;
            chance = Config.Quest.Difficulties.Crystals.
                GetSettingsByDifficulty(difficulty).Chance;
        }

        int existsCount = 0;

        for (int i = 0; i < maxCrystals; i++)
        {
            bool exists = (Random.Range(0f, 1f) <= (float)chance / 100f);
            if (exists) existsCount++;
        }
        return existsCount;
    }

    public CostParameters GetItemsUnlockCost(ItemType code)
    {
        return Config.Objects.Cost.GetCostByEnum(code).ToCostParameters;
    }

    public int GetCoinsForItem(int difficultyNumber, GameModeModel.Code mode)
    {
        int baseCoins = (mode == GameModeModel.Code.Arcade) ? Config.Arcade.Difficulties.Coins.
            GetSettingsByDifficulty(difficultyNumber) :
            Config.Quest.Difficulties.Coins.
            GetSettingsByDifficulty(difficultyNumber);
        // Random.Range with int arguments excludes the upper bound, so the offset is one of -2 to
        // 2.
        int offset = Random.Range(-2, 3);
        // Clamping at 0 stops a small base from going negative: base 1 with offset -2 gives 0.
        int result = Mathf.Max(baseCoins + offset, 0);
        // When a game status exists, its multiplier scales the result and rounds it up; without
        // one, the unscaled value is returned. For example, result 5 with multiplier 1.5 gives
        // CeilToInt(7.5) = 8.
        var gameStatus = app.model.Game.Status;
        if (gameStatus == null)
            return result;
        else
            return Mathf.CeilToInt(result * gameStatus.Multiplier);
    }
}
