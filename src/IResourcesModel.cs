/// <summary>
/// Marker interface for resource models; it declares no members.
/// </summary>
public interface IResourcesModel
{
}
