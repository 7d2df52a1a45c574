/// <summary>
/// src names no section; these follow the places its tutorial entities work in: the game HUD, the
/// shop and the cave.
/// </summary>
public enum TutorialSectionCode
{
    Game,
    Shop,
    Cave
}
