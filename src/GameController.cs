/*
 * Runs a game session from setup to exit. StartGameLoading gathers the current difficulty, mode,
 * location and per-game models, computes item and trash counts and the timer total, and
 * initializes the game model with a status. It then loads the location. The load callback
 * initializes the scene, and once the scene reports completion, the preload panel is hidden and
 * play starts. Restart, next-difficulty and exit flows first end any running game with
 * GameResult.None.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameController : thelab.mvc.Controller<App>
{
    [SerializeField]
    private SceneController m_SceneController;
    public SceneController Scene { get { return m_SceneController; } }

    [SerializeField]
    private PlayerController m_PlayerController;
    public PlayerController Player { get { return m_PlayerController; } }

    [SerializeField]
    private RouletteController _roulette;
    public RouletteController Roulette { get { return _roulette; } }

    public GameTimerController Timer;
    public ItemsCoversController Covers;

#region GameAPI
    private GameModel _model { get { return app.model.Game; } }

    public void SetCurrentItemModel(ItemType itemType)
    {
        app.model.Game.CurrentItemsFromEnum = itemType;
    }

    public void SetCurrentGameMode(GameModeModel.Code code)
    {
        app.model.Game.CurrentGameModeFromCode = code;
    }

    public void StartGameLoading()
    {
        app.controller.Panels.ShowPreloadPanel();

        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Menu);

        var difficulty = app.model.Game.CurrentDifficulty;
        var gameMode = app.model.Game.CurrentGameMode;
        var itemsModel = app.model.Game.CurrentItemsModel;
        var cristalModel = app.model.Game.GetCrystalsModel();
        var coinsModel = app.model.Game.GetCoinsModel();
        var location = app.model.Game.Scene.Locations.CurrentLocation;
        var trashModel = app.model.Game.TrashForLocation(location.Location);
        var timerModel = app.model.Game.Timer;

        // Both counts come from configuration, keyed by difficulty and game-mode code.
        var itemsCount = app.model.Data.Configuration.Objects.GetSpawnedItemsCount(app.model.Game.CurrentDifficulty, app.model.Game.CurrentGameMode.code);
        var trashCount = app.model.Data.Configuration.Objects.GetSpawnedTrashCount(app.model.Game.CurrentDifficulty, app.model.Game.CurrentGameMode.code);

        if (location.Location == Locations.Cavern && app.model.Game.CurrentDifficulty.Number == 1)
        {
            // Integer division: in the Cavern at difficulty 1, a configured trash count of 12
            // becomes 2, and any count under 5 becomes 0.
            trashCount /= 5;
        }

        //Timer data
        var gameTime = app.model.Data.Configuration.Time.GetTimerTimeByObject(location, gameMode.code, difficulty);
        // The timer total is the per-object time multiplied by the item count; for example, 10
        // seconds per item with 8 items gives 80 seconds.
        var totalItemsTime = (gameTime * itemsCount);
        app.model.Game.Timer.SetTimerTotalSeconds(totalItemsTime);

        var status = new GameModel.GameStatus(

            location,

            gameMode,
            itemsModel,
            trashModel,
            cristalModel,
            coinsModel,

            difficulty,
            timerModel,

            itemsCount,
            trashCount);

        // The model is initialized before the location loads because StartLocationLoading passes
        // _model.Status on once loading completes.
        _model.Initialize(status);

        app.controller.Scenes.LoadLocation(gameMode.code, location.Location, StartLocationLoading);

        // Logged right after the load is requested. The two buff upgrades come from the selected
        // dragon's first and last quest buffs, which are the same buff when the dragon has only
        // one.
        app.controller.Platform.Analytics.LogEvent(
            AnalyticsModel.Events.level_start_loading.ToString(),
            new Dictionary<string, object>
            {
                {AnalyticsModel.Parameters.game_mode.ToString(), gameMode.code.ToString() },
                {AnalyticsModel.Parameters.location_name.ToString(), location.Location.ToString()},
                {AnalyticsModel.Parameters.objects_type.ToString(), itemsModel.code.ToString() },
                {AnalyticsModel.Parameters.difficulty.ToString(), difficulty.Number },
                {AnalyticsModel.Parameters.dragon_type.ToString(), app.model.Game.Dragons.SelectedDragon.Resource.GetDragonType().ToString() },
                {AnalyticsModel.Parameters.dragon_upgrade.ToString(), app.model.Game.Dragons.GetUpgradeFactor(app.model.Game.Dragons.SelectedDragon.Resource.GetDragonType())},
                {AnalyticsModel.Parameters.first_buff_upgrade.ToString(), app.model.Data.Buffs.GetBuffData(app.model.Game.Dragons.SelectedDragon.Resource.GetQuestBuffs().FirstOrDefault()).upgrade },
                {AnalyticsModel.Parameters.second_buff_upgrade.ToString(), app.model.Data.Buffs.GetBuffData(app.model.Game.Dragons.SelectedDragon.Resource.GetQuestBuffs().LastOrDefault()).upgrade },
                {AnalyticsModel.Parameters.shell_name.ToString(), app.model.Game.Covers.CurrentCover.Resource.GetIdentifier()},
            }
            );
    }

    public void EndGame(GameResult result)
    {
        app.model.Game.EndGame(result);
    }

    public void ExitGame()
    {
        if (_model.IsPlaying)
        {
            EndGame(GameResult.None);
        }

        // The model exits before the location unloads, and the unload gets no callback.
        _model.ExitGame();
        app.controller.Scenes.UnloadLocation();
    }

    public void PauseGame()
    {
        _model.PauseGame();
    }
    public void ResumeGame()
    {
        _model.ResumeGame();
    }

    public void RestartGame()
    {
        if (_model.IsPlaying)
        {
            EndGame(GameResult.None);
        }

        // ResumeGame clears any pause before reloading. StartGameLoading then rebuilds the status
        // from the current selections, so the same location, mode and difficulty run again.
        ResumeGame();

        app.controller.Panels.ShowPreloadPanel();

        StartGameLoading();
    }

    public void StartNextGame()
    {
        if (_model.IsPlaying)
        {
            EndGame(GameResult.None);
        }

        ResumeGame();

        var currentLocation = app.model.Game.Scene.Locations.CurrentLocation;
        var currentDifficulty = app.model.Game.CurrentDifficulty;
        // Looks in the current location for the difficulty whose Number is one higher; for
        // example, it finds 3 after 2.
        var nextDifficulty = currentLocation.DifficultiesModels.FirstOrDefault((DifficultyModel d) => { return d.Number == currentDifficulty.Number + 1; });

        // If there is no next difficulty or it is locked, this returns after the old game has ended,
        // before the preload panel is shown.
        if(nextDifficulty == null || !nextDifficulty.IsUnlocked)
        {
            return;
        }

        app.controller.Panels.ShowPreloadPanel();

        // The difficulty changes only after those checks pass, and StartGameLoading then reads it.
        app.model.Game.CurrentDifficulty = nextDifficulty;

        StartGameLoading();
    }

    /// <summary>
    /// Multipliers combine as a product, and RemoveMultiplier divides the same factor back out. For
    /// example, 1 times 2 times 1.5 gives 3, and removing 2 leaves 1.5. A factor of 0 cannot be
    /// divided back out.
    /// </summary>
    public void AddMultiplier(float multiplier)
    {
        app.model.Game.Status.Multiplier *= multiplier;
    }
    public void RemoveMultiplier(float multiplier)
    {
        app.model.Game.Status.Multiplier /= multiplier;
    }

#endregion

    void StartLocationLoading()
    {
        // StartGame is subscribed before InitializeLocation, so a completion raised during
        // initialization still reaches it.
        _model.Scene.OnInitializationComplete += StartGame;
        Scene.InitializeLocation(_model.Status);
    }

    void StartGame()
    {
        // Unsubscribes itself so each load starts the game once and handlers do not pile up across
        // restarts.
        _model.Scene.OnInitializationComplete -= StartGame;

        app.controller.Panels.HidePreloadPanel();
        app.model.Game.StartGame();
    }

    void Update()
    {
        // Holding W and pressing G ends the game as a win; holding L and pressing G ends it as a
        // loss.
        if (Input.GetKey(KeyCode.W) && Input.GetKeyDown(KeyCode.G))
        {
            EndGame(GameResult.Win);
        }
        else if (Input.GetKey(KeyCode.L) && Input.GetKeyDown(KeyCode.G))
        {
            EndGame(GameResult.Lose);
        }
    }
}
