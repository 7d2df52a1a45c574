/*
 * Holds the state of one game session and the selections that lead to it. A GameStatus built from
 * the chosen location, mode, items, trash, difficulty and timer fixes its challenge list when it
 * is constructed. Initialize stores it, StartGame starts the timer and logs analytics, and EndGame
 * fills in the result from the timer and saved progress. Pause, resume and exit set Time.timeScale
 * and the sound listener mode. Changes to the current items model, mode and difficulty are
 * broadcast through events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameModel: thelab.mvc.Model<App> 
{
    public bool showTrash;
    /// <summary>
    /// Per-session data: the models in play, the ordered challenge list, the trash list, the items
    /// found so far and the result being built.
    /// </summary>
    public class GameStatus 
    {
		public GameStatus (  LocationModel location, 
                             GameModeModel gameMode,
                 ItemsModel items,
                 ItemsModel trash, 
                 CrystalsItemsModel crystals, 
                 ItemsModel coins, 
                             DifficultyModel difficulty,
                             GameTimerModel timer,
                             int itemsCount,
                             int trashCount)
        {
            Location = location;
            GameMode = gameMode;
            Items = items;
            Trash = trash;
            Crystals = crystals;
            Coins = coins;
            Difficulty = difficulty;
            Timer = timer;
            // Multiplier starts at 1 for each new session and is only changed from outside.
            Multiplier = 1;
            _itemsCount = itemsCount;
            _trashCount = trashCount;
			this.cristalsCount = cristalsCount;
			this.coinsCount = coinsCount;
            // The lists and CurrentResult are created before GenerateAllChallenge, which writes
            // CurrentResult.Prize. Items, Trash, GameMode, Location and Difficulty must be
            // non-null here, or generation throws.
            ChallengeItems = new List<IItemResource>();
            TrashItems = new List<IItemResource>();
            FoundedItems = new List<IItemResource>();
            CurrentResult = new GameResultInfo();
            GenerateAllChallenge();
		}

        /// <summary>
        /// Both events start with empty handlers, so they can be raised with no subscribers.
        /// </summary>
        public event Action<IItemResource> OnChallengeItemGenerated = a => {};
        public event Action<SpawnPointView> OnCrystalSpawned = a => { };

        public LocationModel Location
        {
            get;
            private set;
        }

        public GameModeModel GameMode
        {
			get; private set;
        }

        public ItemsModel Items
        {
			get; private set;
        }

        public ItemsModel Trash
        {
			get; private set;
        }

        public CrystalsItemsModel Crystals
        {
			get; private set;
        }

        public ItemsModel Coins
        {
			get; private set;
        }

        public DifficultyModel Difficulty
        {
			get; private set;
        }

        public GameTimerModel Timer
        {
			get; private set;
        }

        public float Multiplier
        {
            get;set;
        }

        public int ItemsCount
        {
            get
            {
                return _itemsCount;
            }
        }

		public int cristalsCount {
			get; private set;
		}

		public int coinsCount {
			get; private set;
		}

        public List<IItemResource> ChallengeItems
        {
			get; private set;
        }
        public List<IItemResource> TrashItems
        {
			get; private set;
        }

        public GameResultInfo CurrentResult
        {
            get;
            set;
        }

        public IItemResource NextFoundedItem
        {
            get;
            private set;
        }

        public List<IItemResource> FoundedItems
        {
			get; private set;
        }

        /// <summary>
        /// Compares against the final entry of ChallengeItems, which is also the last item that
        /// GenerateNextFoundedItem hands out.
        /// </summary>
        public bool IsLastItem(string id)
        {
            var prizeItem = ChallengeItems.LastOrDefault();
            return prizeItem.GetIdentifier() == id;
        }

        /// <summary>
        /// Walks ChallengeItems in order. Example with three items A, B, C: the first call sets A;
        /// the second adds A to FoundedItems and sets B; the third adds B and sets C; the fourth
        /// adds C, finds index 3 out of range and returns, leaving NextFoundedItem on C without
        /// raising the event.
        /// </summary>
        public void GenerateNextFoundedItem()
        {
            int currentId = 0;
            if (NextFoundedItem != null)
            {
                FoundedItems.Add(NextFoundedItem);
                // The position is found with IndexOf, so if the list held an item twice, walking
                // would resume after its first occurrence.
                currentId = ChallengeItems.IndexOf(NextFoundedItem);
                currentId++;
            }
            if (currentId >= ChallengeItems.Count)
            {
                return;
            }
            NextFoundedItem = ChallengeItems[currentId];
            OnChallengeItemGenerated(NextFoundedItem);
        }

        /// <summary>
        /// Called from the constructor. It asks Items for a prize item for this mode, location and
        /// difficulty number.
        /// </summary>
        public void GenerateAllChallenge()
        {
            var prizeItem = Items.GetPrizeItem(
                                GameMode.code,
                                Location.Location,
                                Difficulty.Number);
            if (prizeItem == null)
            {
                // With no prize, all _itemsCount items come from GetRandomItems and the result
                // records no prize.
                ChallengeItems = Items.GetRandomItems(_itemsCount).ToList();
                CurrentResult.Prize = null;
            }
            else
            {
                // With a prize the total stays at _itemsCount. For 10, nine items are requested
                // with the prize item passed along, the prize is appended to make ten, and Shuffle
                // is called on the list.
                ChallengeItems = Items.GetRandomItems(_itemsCount - 1, prizeItem).ToList();
                ChallengeItems.Add(prizeItem);
                ChallengeItems.Shuffle();

                CurrentResult.Prize = prizeItem;
            }
            // Trash is drawn separately from the challenge list: _trashCount entries from the
            // Trash model.
            TrashItems = Trash.GetRandomItemsCount(_trashCount).ToList();               
        }

        /// <summary>
        /// Only raises OnCrystalSpawned with the given point; no state in this class changes.
        /// </summary>
        public void SpawnCrystal(SpawnPointView spawnPoint)
        {
            OnCrystalSpawned(spawnPoint);
        }
      
		private int _itemsCount;

        private int _trashCount;

    }
    #region Fields

    [SerializeField] private SceneModel m_SceneModel;

    [SerializeField] private PlayerModel m_Player;

    [SerializeField] private GameModeModel[] gameModes;

    [SerializeField] private ItemsModel[] itemsModels;

    public DragonsModel Dragons;

    public ItemsCoversModel Covers;

    [SerializeField] private PowerUpsModel _powerUps;
    [SerializeField] private GameTimerModel _timer;

    /// <summary>
    /// The three current-selection fields are written only through their properties, which raise
    /// the matching change events.
    /// </summary>
    private ItemsModel _currentItemsModel;

    private GameModeModel _currentGameMode;

    private DifficultyModel _currentDifficulty;

    private GameStatus _gameStatus;

    [SerializeField] private RewardsModel _rewards;

    [SerializeField] private RouletteModel _roulette;
    #endregion
    #region delegates
    /// <summary>
    /// Every event starts with an empty handler, so raising one never needs a null check.
    /// </summary>
    public event Action<GameStatus> OnGameStartEvent = a => {};
    public event Action<GameStatus> OnGameEndEvent = a => {};
    public event Action OnGameExitEvent = () => {};

    public event Action OnGamePauseEvent = () => {};
    public event Action OnGameResumeEvent = () => {};

    public event Action<ItemsModel> OnItemsModelChanged = a => {};
    public event Action<GameModeModel> OnGameModeChanged = a => { };
    public event Action<DifficultyModel> OnDifficultyChanged = a => { };

    #endregion

    #region API

    public SceneModel Scene
    {
        get { return m_SceneModel; }
    }

    public PlayerModel Player
    {
        get { return m_Player; }
    }

    public bool isPaused
    {
        get;
        private set;
    }

    public IEnumerable<GameModeModel> GetModes ()
    {
        return gameModes;
    }

    public IEnumerable<ItemsModel> GetItemsModels()
    {
        return itemsModels;
    }

    public ItemsModel ItemsModelByType(ItemType type)
    {
        // Returns null when no model has the given code.
        return GetItemsModels().FirstOrDefault(m => m.code == type);
    }

    public PowerUpsModel PowerUps
    {
        get { return _powerUps; }
    }

    public GameTimerModel Timer
    {
        get { return _timer; }
    }

    /// <summary>
    /// The setter raises OnItemsModelChanged on every assignment, even when the same model is
    /// assigned again.
    /// </summary>
    public ItemsModel CurrentItemsModel
    {
        get
        {
            return _currentItemsModel;
        }
        set
        {
            _currentItemsModel = value;
            OnItemsModelChanged(CurrentItemsModel);
        }
    }

    public GameModeModel CurrentGameMode
    {
        get
        {
            return _currentGameMode;
        }
        set
        {
            _currentGameMode = value;
            OnGameModeChanged(CurrentGameMode);
        }
    }

    public DifficultyModel CurrentDifficulty
    {
        get
        {
            return _currentDifficulty;
        }
        set
        {
            _currentDifficulty = value;
            OnDifficultyChanged(CurrentDifficulty);
        }
    }

    /// <summary>
    /// Write-only helpers that look up a model by code and assign it through the property setter,
    /// so the change event fires. An unknown code assigns null and still fires the event.
    /// </summary>
    public GameModeModel.Code CurrentGameModeFromCode
    {
        set
        {
            CurrentGameMode = GetModes().FirstOrDefault(m => m.code == value);
        }
    }

    public ItemType CurrentItemsFromEnum
    {
        set
        {
            CurrentItemsModel = GetItemsModels().FirstOrDefault(i => i.code == value);
        }
    }

    public float RaycastRange
    {
        get
        {
            // Outside a session (null status) and in Quest mode, the pick distance comes from
            // configuration. Other modes get float.MaxValue, so any distance counts.
            if (_gameStatus == null || _gameStatus.GameMode.code == GameModeModel.Code.Quest) {
                return app.model.Data.Configuration.GameModes.Quest.ObjectPickDistance;
            }
            return float.MaxValue;
        }
    }
    public GameStatus Status
    {
        get
        {
            return _gameStatus;
        }
    }

    public RewardsModel Rewards
    {
        get
        {
            return _rewards;
        }
    }

    public RouletteModel Roulette
    {
        get
        {
            return _roulette;
        }
    }
    #endregion

    public bool IsPlaying
    {
        get;
        private set;
    }

    /// <summary>
    /// Must be called before StartGame and EndGame, because both read _gameStatus and throw when it
    /// is null.
    /// </summary>
    public void Initialize (GameStatus gameStatus)
    {
        _gameStatus = gameStatus;
    }

    public void StartGame ()
    {
        IsPlaying = true;
        Timer.StartTimer();
        isPaused = false;
        TimeDebuger.DebugMessage("START GAME");
        TimeDebuger.EndDebug();
        // The payload reads the selected dragon, its first and last quest buffs and the current
        // cover, so all of these must already be set. With a single quest buff, first and second
        // report the same upgrade.
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.level_start.ToString(),
            new Dictionary<string, object>
            {
                {AnalyticsModel.Parameters.game_mode.ToString(), _gameStatus.GameMode.code.ToString()},
                {AnalyticsModel.Parameters.location_name.ToString(), _gameStatus.Location.Location.ToString()},
                {AnalyticsModel.Parameters.objects_type.ToString(), _gameStatus.Items.code.ToString()},
                {AnalyticsModel.Parameters.difficulty.ToString(), _gameStatus.Difficulty.Number},
                {AnalyticsModel.Parameters.dragon_type.ToString(), Dragons.SelectedDragon.Resource.GetDragonType().ToString()},
                {AnalyticsModel.Parameters.dragon_upgrade.ToString(), Dragons.GetUpgradeFactor(Dragons.SelectedDragon.Resource.GetDragonType()) },
                {AnalyticsModel.Parameters.first_buff_upgrade.ToString(), app.model.Data.Buffs.GetBuffData(Dragons.SelectedDragon.Resource.GetQuestBuffs().FirstOrDefault()).upgrade},
                {AnalyticsModel.Parameters.second_buff_upgrade.ToString(), app.model.Data.Buffs.GetBuffData(Dragons.SelectedDragon.Resource.GetQuestBuffs().LastOrDefault()).upgrade},
                {AnalyticsModel.Parameters.shell_name.ToString(), Covers.CurrentCover.Resource.GetIdentifier()},
            });
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.start_game_control.ToString(),
            new Dictionary<string, object>
            {
                {AnalyticsModel.Parameters.supports_gyro.ToString(), SystemInfo.supportsGyroscope.ToString()},
                {AnalyticsModel.Parameters.control_mode.ToString(), app.model.Game.Player.ControlMode.ToString()}
            });
        // Listeners are notified before the power-up cooldowns start.
        OnGameStartEvent(_gameStatus);
        PowerUps.CooldownAll();
        Debug.LogWarning("Старт игры со следующими параметрами:" +
                  "\nЛокация: " + _gameStatus.Location.Location +
                  "\nМод: " + _gameStatus.GameMode.code +
                  "\nАйтемы: " + _gameStatus.Items.code +
                  "\nСложность: " + _gameStatus.Difficulty.Number);
    }

    /// <summary>
    /// Prefers the trash model for this location, falls back to the first trash model, and returns
    /// null if there is none.
    /// </summary>
    public ItemsModel TrashForLocation(Locations location)
    {
        var items = GetItemsModels().OfType<TrashItemsModel>();
        var right = items.FirstOrDefault(m => m.Location == location);
        return right ?? items.FirstOrDefault();
    }

    public CrystalsItemsModel GetCrystalsModel()
    {
        // Returns null if the crystals entry is missing or is not a CrystalsItemsModel.
        return GetItemsModels().FirstOrDefault(m => m.code == ItemType.Crystals) as CrystalsItemsModel;
    }

    public ItemsModel GetCoinsModel()
    {
        return GetItemsModels().FirstOrDefault(m => m.code == ItemType.Coins);
    }

    public void EndGame (GameResult result)
    {
        IsPlaying = false;
        var status = app.model.Game.Status;
        var currentResult = status.CurrentResult;
        // The result is written into the session's existing CurrentResult, so OnGameEndEvent
        // listeners see it filled in.
        currentResult.Result = result;
        currentResult.TimeResult = app.model.Game.Timer.CurrentTimerTime;

        var history = app.model.Data.GameProgress.GetPrize(status.GameMode.code, status.Location.Location, status.Difficulty.Number);
        // LastBestResult is the coins stored for this mode, location and difficulty, or 0 when
        // nothing was saved.
        currentResult.LastBestResult = history == null ? 0 : history.coins;
        // Coins equal the timer's current time rounded up: 12.3 gives 13, and exactly 12 gives 12.
        currentResult.TotalCoins = Mathf.CeilToInt(currentResult.TimeResult);

        // Power-ups are reset before OnGameEndEvent is raised.
        PowerUps.Reset();
		
        OnGameEndEvent(Status);
        print("Game ended with result " + Status.CurrentResult);

        // Completeness is the found share as a percentage, rounded up: 3 of 7 found gives 42.86,
        // reported as 43.
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.level_end.ToString(),
            new Dictionary<string, object>
            {
                {AnalyticsModel.Parameters.game_mode.ToString(), _gameStatus.GameMode.code.ToString()},
                {AnalyticsModel.Parameters.location_name.ToString(), _gameStatus.Location.Location.ToString()},
                {AnalyticsModel.Parameters.objects_type.ToString(), _gameStatus.Items.code.ToString()},
                {AnalyticsModel.Parameters.difficulty.ToString(), _gameStatus.Difficulty.Number},
                {AnalyticsModel.Parameters.dragon_type.ToString(), Dragons.SelectedDragon.Resource.GetDragonType().ToString()},
                {AnalyticsModel.Parameters.dragon_upgrade.ToString(), Dragons.GetUpgradeFactor(Dragons.SelectedDragon.Resource.GetDragonType()) },
                {AnalyticsModel.Parameters.shell_name.ToString(), Covers.CurrentCover.Resource.GetIdentifier()},
                {AnalyticsModel.Parameters.first_buff_usage.ToString(), status.CurrentResult.FirstBuffUsageCount},
                {AnalyticsModel.Parameters.second_buff_usage.ToString(), status.CurrentResult.SecondBuffUsageCount},
                {AnalyticsModel.Parameters.completeness.ToString(), Mathf.CeilToInt((float)status.FoundedItems.Count/(float)status.ItemsCount*100)}
            });
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.end_game_control.ToString(),
            new Dictionary<string, object>
            {
                {AnalyticsModel.Parameters.supports_gyro.ToString(), SystemInfo.supportsGyroscope.ToString()},
                {AnalyticsModel.Parameters.control_mode.ToString(), app.model.Game.Player.ControlMode.ToString()}
            });
        // Device info is logged only on a win.
        if (result == GameResult.Win)
        {
            app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.last_object_device_info.ToString(),
                new Dictionary<string, object>
                {
                    {AnalyticsModel.Parameters.device_model.ToString(), SystemInfo.deviceModel},
                    {AnalyticsModel.Parameters.operating_system.ToString(), SystemInfo.operatingSystem}
                });
        }
    }

    public void ExitGame ()
    {
        // With the status cleared, Status returns null and RaycastRange falls back to the quest
        // pick distance.
        _gameStatus = null;
        isPaused = false;
        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Menu);
        // Restores normal time, so leaving from a paused game does not keep scaled time stopped.
        Time.timeScale = 1;
        OnGameExitEvent();
    }

    public void PauseGame ()
    {
        // A repeat call returns early, so OnGamePauseEvent fires once per pause.
        if (isPaused) {
            return;
        }
        isPaused = true;
        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Menu);
        // A timeScale of 0 stops scaled time, which also stalls coroutines waiting on
        // WaitForSeconds.
        Time.timeScale = 0;
        OnGamePauseEvent();
    }

    public void ResumeGame ()
    {
        // There is no guard here: resuming when not paused still switches the sound mode and
        // raises OnGameResumeEvent.
        Time.timeScale = 1;
        isPaused = false;
        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Game);
        OnGameResumeEvent();
    }
}
