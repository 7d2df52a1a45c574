/// <summary>
/// A resource that can be told apart by its string identifier.
/// </summary>
public interface IResourceModel
{
    string GetIdentifier();
}
