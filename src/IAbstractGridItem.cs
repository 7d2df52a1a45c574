/// <summary>
/// A grid item that hands out its data as an untyped object.
/// </summary>
public interface IAbstractGridItem
{
    object GetData();
}
