/// <summary>
/// Becomes satisfied when a game ends and stays so until the next game starts, which clears the
/// flag. On each game-end event it sets the flag, reports the change through CallConditionUpdated,
/// and then completes the tutorial task with the code set in the inspector. That task is completed
/// only when the tutorial model returns its entity and the task is currently running.
/// </summary>
public class AllObjectsActivatedTutorialCondition : TutorialCondition {
    private bool _gameEnded = false;
    public TutorialTaskCode code;

    public override void Awake() {
        base.Awake();
        app.model.Game.OnGameStartEvent += Game_OnGameStartEvent;
        app.model.Game.OnGameEndEvent += Game_OnGameEndEvent;
    }

    private void Game_OnGameStartEvent(GameModel.GameStatus status) {
        Reset();
    }

    private void Game_OnGameEndEvent(GameModel.GameStatus status) {
        _gameEnded = true;
        CallConditionUpdated();
        CompleteCurrentTask(code);
    }

    private void OnDestroy() {
        app.model.Game.OnGameStartEvent -= Game_OnGameStartEvent;
        app.model.Game.OnGameEndEvent -= Game_OnGameEndEvent;
    }

    private void Reset() {
        _gameEnded = false;
    }

    protected override bool IsConditionSatisfied() {
        return _gameEnded;
    }

    public void CompleteCurrentTask(TutorialTaskCode code) {
        var tutorialTask = app.model.Tutorial.GetTaskEntity<TutorialTaskCode>(code);
        if (tutorialTask) {
            if (!tutorialTask.IsRunning) {
                return;
            }
            app.controller.Tutorial.CompleteTask(code, false);
        }
    }
}
