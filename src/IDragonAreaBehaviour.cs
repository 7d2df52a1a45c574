/// <summary>
/// A cave area's behaviour, identified by a CaveElement, with enter, exit and per-area actions.
/// </summary>
public interface IDragonAreaBehaviour
{
    CaveElement Id { get; }

    void EnterArea();

    void ExitArea();

    void AreaActions();
}
