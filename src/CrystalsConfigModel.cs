/*
 * Supplies crystal spawning parameters per game mode: how many crystals appear at a difficulty,
 * how far and how long they stay visible, and how long spawning is delayed. GetSpawnedCount tests
 * for Arcade and sends every other mode to Quest settings. The visibility, delay and chance
 * getters do the opposite: they test for Quest and send every other mode to Arcade.
 */
using UnityEngine;

public class CrystalsConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private Configuration _configFile;

    public Configuration Config { get { return _configFile; } }

    /// <summary>
    /// Rolls MaxCrystals independent trials, each succeeding with Chance percent probability, and
    /// returns the number of successes. For example, MaxCrystals 5 and Chance 40 yields 0 to 5,
    /// averaging 2.
    /// </summary>
    public int GetSpawnedCount(int difficulty, GameModeModel.Code gameMode)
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
            // Random.Range with float arguments includes both ends, so Chance 100 always succeeds,
            // while Chance 0 still succeeds on a roll of exactly 0.
            bool exists = (Random.Range(0f, 1f) <= (float)chance / 100f);
            if (exists) existsCount++;
        }
        return existsCount;
    }

    public float GetVisibleDistance(GameModeModel.Code gameMode)
    {
        if (gameMode == GameModeModel.Code.Quest)
            return Config.Quest.CrystalsVisDist;
        else
            return Config.Arcade.CrystalsVisDist;
    }

    public float GetVisibleTimer(GameModeModel.Code gameMode)
    {
        if (gameMode == GameModeModel.Code.Quest)
            return Config.Quest.CrystalsVisTimer;
        else
            return Config.Arcade.CrystalsVisTimer;
    }

    public float GetSpawnDelay(GameModeModel.Code gameMode)
    {
        if (gameMode == GameModeModel.Code.Quest)
            return Config.Quest.CrystalsSpawnDelay;
        else
            return Config.Arcade.CrystalsSpawnDelay;
    }

    public float GetSpawnChance(GameModeModel.Code gameMode, DifficultyModel difficulty)
    {
        // ChancePerObject is stored as a percentage and divided by 100 to give a probability from
        // 0 to 1.
        if (gameMode == GameModeModel.Code.Quest)
            return Config.Quest.Difficulties.Crystals.GetSettingsByDifficulty(difficulty.Number).ChancePerObject / 100f;
        else
            return Config.Arcade.Difficulties.Crystals.GetSettingsByDifficulty(difficulty.Number).ChancePerObject / 100f;
    }
}
