/// <summary>
/// Marker interface for a task entity's view; it declares no members.
/// </summary>
public interface ITaskEntityView
{
}
