/// <summary>
/// Is satisfied while a game of the configured mode is in progress. A matching game start sets the
/// flag, any game end clears it, and each transition is reported through CallConditionUpdated.
/// Starting a game in another mode leaves the flag as it was.
/// </summary>
public class GameModeStartedTutorialCondition : TutorialCondition {
    public GameModeModel.Code gameMode;

    private bool _modeStarted;

    public override void Awake() {
        base.Awake();
        app.model.Game.OnGameStartEvent += Game_OnGameStartEvent;
        app.model.Game.OnGameEndEvent += Game_OnGameEndEvent;
        Reset();
    }

    private void Game_OnGameEndEvent(GameModel.GameStatus status) {
        _modeStarted = false;
        CallConditionUpdated();
    }

    private void Game_OnGameStartEvent(GameModel.GameStatus status) {
        if (status.GameMode.code == gameMode) {
            _modeStarted = true;
        }
        CallConditionUpdated();
    }

    private void OnDestroy() {
        Reset();
        app.model.Game.OnGameStartEvent -= Game_OnGameStartEvent;
        app.model.Game.OnGameEndEvent -= Game_OnGameEndEvent;
    }

    private void Reset() {
        _modeStarted = false;
        CallConditionUpdated();
    }

    protected override bool IsConditionSatisfied() {
        return _modeStarted;
    }
}
