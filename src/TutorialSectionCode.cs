/// <summary>
/// Codes of the tutorial sections; TutorialModel looks up sections by them.
/// </summary>
public enum TutorialSectionCode
{
    Game,
    Shop,
    Cave
}
