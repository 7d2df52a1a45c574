/// <summary>
/// The cave objects that carry a tooltip: the altar, the arena and the portal.
/// </summary>
public enum CaveInteractableElement
{
    Altar,
    Arena,
    Portal
}
