/*
 * Connects game model events to the scene's views. A game start clears the previous player and
 * dragons, leaves scene preview mode, spawns the selected dragon only in Quest mode, initializes
 * the HUD and places the player. A game end tears the scene down and pauses the game, then records
 * progress on a win or shows the losing panel on a loss. A game exit only clears the player and
 * dragons.
 */
#region

using UnityEngine;

#endregion

public class GameView : thelab.mvc.View<App>
{
    public static bool MobileControl;
    public static bool DisplayJoysticks;

    [SerializeField]
    private bool _displayJoysticks;

    [SerializeField]
    private bool _mobileControl;

    public bool ResetWhenRestore = false;

    [SerializeField]
    private SceneView m_SceneView;

    [SerializeField]
    private PlayerView m_PlayerView;

    [SerializeField]
    private PowerUpsView m_PowerUps;

    [SerializeField]
    private DragonsViewFactory m_Dragons;

    public SceneView Scene
    {
        get { return m_SceneView; }
    }

    public PlayerView Player
    {
        get { return m_PlayerView; }
    }

    public PowerUpsView PowerUps
    {
        get { return m_PowerUps; }
    }

    public DragonsViewFactory Dragons
    {
        get { return m_Dragons; }
    }

    private MainHUDPanel _mainHud
    {
        get { return app.view.Panels.GetPanel<MainHUDPanel>(); }
    }

    /// <summary>
    /// Subscribes in Start, so model events raised before this object's first frame are not
    /// received here.
    /// </summary>
    private void Start()
    {
        app.model.Game.OnGameStartEvent += OnGameStartEvent;
        app.model.Game.OnGameEndEvent += OnGameEndEvent;
        app.model.Game.OnGamePauseEvent += OnGamePaused;
        app.model.Game.OnGameResumeEvent += OnGameResumeEvent;
        app.model.Game.OnGameExitEvent += OnGameExitEvent;
    }

    public override void Awake()
    {
        base.Awake();

        MobileControl = _mobileControl;
        DisplayJoysticks = _displayJoysticks;
		MobileControl = true;
		DisplayJoysticks = true;
    }

    private void OnGameExitEvent()
    {
        Dispose();
    }

    private void OnGameResumeEvent()
    {
    }

    private void OnGamePaused()
    {
    }

    /// <summary>
    /// Dispose runs first so the previous session's player and dragons are gone before new ones are
    /// set up. The selected-dragon check throws in every mode, even though only Quest instantiates
    /// the dragon.
    /// </summary>
    private void OnGameStartEvent(GameModel.GameStatus gameStatus)
    {
        Dispose();
        app.view.Game.Scene.DeactivatePreviewMode();

        var selectedDragon = app.model.Game.Dragons.SelectedDragon;
        if (selectedDragon == null)
        {
            throw new System.Exception("Cannot initialize dragon. Selected dragon is null!");
        }

        if (gameStatus.GameMode.code == GameModeModel.Code.Quest)
        {
            Dragons.InstantiateGameDragon(selectedDragon);  
        }
      
        _mainHud.Initialize();
        ActivatePlayer();
    }

    /// <summary>
    /// The EndGame teardown runs for every result; only Win and Lose add further handling.
    /// </summary>
    private void OnGameEndEvent(GameModel.GameStatus gameStatus)
    {
        EndGame();

        if (gameStatus.CurrentResult.Result == GameResult.Win)
        {
            // Unlocks the next difficulty number; for example, finishing difficulty 2 unlocks 3.
            app.controller.Data.Progress.UnlockDifficulty(gameStatus.GameMode.code, gameStatus.Location.Location,
                gameStatus.Difficulty.Number + 1);

            // Only the improvement over the previous best is credited: a total of 120 with a last
            // best of 80 adds 40, while a total of 70 adds nothing. The total is then stored as
            // the difficulty's coins either way.
            int coinsToAdd = gameStatus.CurrentResult.TotalCoins - gameStatus.CurrentResult.LastBestResult;
            if (coinsToAdd > 0)
                app.controller.Data.Currency.AddCoins(coinsToAdd);

            app.controller.Data.Progress.SetDifficultyCoins(gameStatus.GameMode.code,
                gameStatus.Location.Location,
                gameStatus.Difficulty.Number,
                gameStatus.CurrentResult.TotalCoins);

            // A prize is unlocked in the gallery and recorded on this difficulty by item type and
            // identifier.
            if (gameStatus.CurrentResult.Prize != null)
            {
                app.controller.Data.Gallery.UnlockItem(gameStatus.CurrentResult.Prize);

                app.controller.Data.Progress.SetDifficultyPrize(gameStatus.GameMode.code,
                    gameStatus.Location.Location,
                    gameStatus.Difficulty.Number,
                    gameStatus.CurrentResult.Prize.ItemType,
                    gameStatus.CurrentResult.Prize.GetIdentifier());
            }

            _mainHud.VictoryTransition();
        }
        else if (gameStatus.CurrentResult.Result == GameResult.Lose)
        {
            app.view.Panels.GetPanel<MainHUDPanel>().HideWidgets();
            app.view.Panels.GetPanel<LosingResultPanel>().Show();
            app.controller.Sounds.PlaySoundAndForget("Game", "GA-LevelLoose");
        }
    }

    private void EndGame()
    {
        app.view.Game.Scene.Deinitialize();
        _mainHud.Dispose();

        app.controller.Game.PauseGame();

        DarkTonic.MasterAudio.MasterAudio.UnmuteGroup("Shells", true);
    }

    private void Dispose()
    {
        DeactivatePlayer();
        Dragons.Dispose();
    }

    /// <summary>
    /// The player start arrives through a callback, so setup happens only when it is supplied.
    /// Arcade freezes the rigidbody's position and enables the sphere rotator around the start
    /// point; other modes freeze only rotation. Control is released last, after the player object
    /// is active.
    /// </summary>
    public void ActivatePlayer()
    {
        app.model.Game.Scene.Locations.CurrentLocation.SceneObject.GetPlayerStart((playerStart) =>
        {
            var isArcade = app.model.Game.CurrentGameMode.code == GameModeModel.Code.Arcade;

            Player.Initialize(playerStart);

            Player.SphereRotatorCashed.enabled = isArcade;
            Player.PlayeRigidbody.constraints = isArcade ? RigidbodyConstraints.FreezePosition : RigidbodyConstraints.FreezeRotation;
            Player.SphereRotatorCashed.SphereCenter = playerStart;

            Player.gameObject.SetActive(true);
            app.controller.Game.Player.ReleaseControl();
        });
    }

    /// <summary>
    /// Used by Dispose on game start and exit; it leaves the view inactive at the world origin
    /// until ActivatePlayer runs.
    /// </summary>
    public void DeactivatePlayer()
    {
        app.model.Game.Player.Reset();
        Player.gameObject.SetActive(false);
        Player.transform.position = Vector3.zero;
        Player.Initialize(app.model.Game.Player.transform);
    }
}
