/// <summary>
/// Ranks enum; it holds only None.
/// </summary>
public enum Ranks
{
    None
}
