/// <summary>
/// A game's outcome: a win, a loss, or None.
/// </summary>
public enum GameResult
{
    None,
    Win,
    Lose
}
