/// <summary>
/// Unlocks and difficulty results are forwarded to GameProgressDataModel.
/// </summary>
public class ProgressController : thelab.mvc.Controller<App>
{
    /// <summary>
    /// This is read again on every call, so it always uses whatever Data.GameProgress holds at that
    /// moment.
    /// </summary>
    private GameProgressDataModel _model { get { return app.model.Data.GameProgress; } }

    #region Game API

    public void UnlockDifficulty(GameModeModel.Code gameMode, Locations location, int difficultyNumber)
    {
        _model.UnlockDifficulty(gameMode, location, difficultyNumber);
    }

    /// <summary>
    /// This forwards to SaveCoinsForDifficulty, so the coins are stored per game mode, location and
    /// difficulty.
    /// </summary>
    public void SetDifficultyCoins(GameModeModel.Code gameMode, Locations location, int difficulty, int coins)
    {
        _model.SaveCoinsForDifficulty(gameMode, location, difficulty, coins);
    }

    public void SetDifficultyPrize(GameModeModel.Code gameMode, Locations location, int difficulty, ItemType itemType, string prizeId)
    {
        _model.SavePrizeForDifficulty(gameMode, location, difficulty, itemType, prizeId);
    }

    /// <summary>
    /// This takes a whole ItemType category, unlike GalleryController.UnlockItem, which takes a
    /// single item resource.
    /// </summary>
    public void UnlockItem(ItemType code)
    {
        _model.UnlockObject(code);
    }

    #endregion
}
