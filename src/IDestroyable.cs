/// <summary>
/// An object with its own destroy step, run through DoDestroy.
/// </summary>
public interface IDestroyable
{
    void DoDestroy();
}
