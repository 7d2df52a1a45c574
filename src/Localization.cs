/// <summary>
/// The game's languages, plus None.
/// </summary>
public enum Localization
{
    None,
    English,
    Russian
}
