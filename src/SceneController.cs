/*
 * Handles gameplay tasks inside a location: initializing the location scene with the game status,
 * location queries and selection, delayed chance-based crystal spawning, and crediting collected
 * coins and crystals. Queries go to the scene and locations models, and currency goes through the
 * data controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneController : thelab.mvc.Controller<App>
{
    #region Game API

    public void InitializeLocation(GameModel.GameStatus gameStatus)
    {
        app.model.Game.Scene.Initialize(gameStatus);
    }

    public void CompleteInitialization()
    {
        app.model.Game.Scene.CompleteInitialization();
    }

    public IEnumerable<LocationModel> GetLocations(GameModeModel.Code gameMode)
    {
        return app.model.Game.Scene.Locations.GetLocations(gameMode);
    }

    public LocationModel GetDefaultLocation(GameModeModel.Code gameMode)
    {
        return app.model.Game.Scene.Locations.GetDefaultLocation(gameMode);
    }

    public LocationModel CurrentLocation
    {
        get
        {
            return app.model.Game.Scene.Locations.CurrentLocation;
        }
    }

    public void SetLocation (Locations code)
    {
        app.model.Game.Scene.SetLocation(code);
    }

    public void SpawnCrystal(SpawnPointView spawnPoint)
    {
        StartCoroutine(CrystallSpawnCoroutine(spawnPoint));
    }

    public IEnumerator CrystallSpawnCoroutine(SpawnPointView spawnPoint)
    {
        // Waits the configured delay for the current game mode. It then spawns only if the
        // configured chance is at least a random value in the range 0 to 1, so a chance of 0.3
        // spawns on about 30 percent of calls and a chance of 1 always spawns.
        float spawnDelay = app.model.Data.Configuration.Objects.Crystals.GetSpawnDelay(app.model.Game.CurrentGameMode.code);
        yield return new WaitForSeconds(spawnDelay);

        if (app.model.Data.Configuration.Objects.Crystals.GetSpawnChance(app.model.Game.CurrentGameMode.code, app.model.Game.CurrentDifficulty) >= Random.Range(0f, 1f))
        {
            app.model.Game.Status.SpawnCrystal(spawnPoint);
        }
    }

    public void CollectCoin(int collectCount)
    {
        app.controller.Data.Currency.AddCoins(collectCount);
    }

    public void CollectCrystal(CrystalTypes crystalType, int collectCount)
    {
        // Adds the amount to this game's result tally for the matching colour, then to the saved
        // currency. A crystal type outside these three cases skips the tally but is still added to
        // currency.
        switch (crystalType)
        {
            case CrystalTypes.Blue:
                app.model.Game.Status.CurrentResult.BlueCristals += collectCount;
                break;
            case CrystalTypes.Red:
                app.model.Game.Status.CurrentResult.RedCristals += collectCount;
                break;
            case CrystalTypes.Green:
                app.model.Game.Status.CurrentResult.GreenCristals += collectCount;
                break;
        }

        app.controller.Data.Currency.AddCrystals(crystalType, collectCount);
    }

    #endregion
}
