/// <summary>
/// Marker interface for whatever performs an interaction; it declares no members.
/// </summary>
public interface IInteractor
{
}
