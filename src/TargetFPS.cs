/// <summary>
/// Which frame-rate target applies, the UI or the game.
/// </summary>
public enum TargetFPS
{
    UI,
    Game
}
