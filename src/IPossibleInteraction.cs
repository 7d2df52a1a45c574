/// <summary>
/// Marker interface for an interaction that is possible; it declares no members.
/// </summary>
public interface IPossibleInteraction
{
}
