/// <summary>
/// Marker interface for analytics; it declares no members.
/// </summary>
public interface IAnalytics
{
}
