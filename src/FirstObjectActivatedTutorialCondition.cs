/// <summary>
/// Counts the challenge items generated during the current game and is satisfied once more than one
/// has appeared: the first item gives a count of 1 (unsatisfied) and the second gives 2
/// (satisfied). Game start subscribes to that game's status event and game end unsubscribes; both
/// zero the count without reporting a change. OnDestroy also detaches from any status still
/// present.
/// </summary>
public class FirstObjectActivatedTutorialCondition : TutorialCondition {
    private int _itemsCount;

    public override void Awake() {
        base.Awake();
        app.model.Game.OnGameStartEvent += Game_OnGameStartEvent;
        app.model.Game.OnGameEndEvent += Game_OnGameEndEvent;
    }

    private void Game_OnGameStartEvent(GameModel.GameStatus status) {
        status.OnChallengeItemGenerated += Status_OnChallengeItemGenerated;
        Reset();
    }

    private void Game_OnGameEndEvent(GameModel.GameStatus status) {
        status.OnChallengeItemGenerated -= Status_OnChallengeItemGenerated;
        Reset();
    }

    private void Status_OnChallengeItemGenerated(IItemResource res) {
        _itemsCount++;
        CallConditionUpdated();
    }
    private void OnDestroy() {
        app.model.Game.OnGameStartEvent -= Game_OnGameStartEvent;
        app.model.Game.OnGameEndEvent -= Game_OnGameEndEvent;
        if (app.model.Game.Status != null) {
            app.model.Game.Status.OnChallengeItemGenerated -= Status_OnChallengeItemGenerated;
        }
    }

    private void Reset () {
        _itemsCount = 0;
    }

    protected override bool IsConditionSatisfied() {
        return _itemsCount > 1;
    }
}
