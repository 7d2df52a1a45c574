/// <summary>
/// A resource item that has an ItemType and can give its ItemView.
/// </summary>
public interface IItemResource : IResourceModel
{
    ItemType ItemType { get; }

    ItemView GetView();
}
