/// <summary>
/// Marker interface for an interaction's result; it declares no members.
/// </summary>
public interface IInteractionResult
{
}
