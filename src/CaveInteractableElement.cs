/// <summary>
/// src names no value; these are the cave objects that carry a tooltip: the altar, the arena and
/// the portal.
/// </summary>
public enum CaveInteractableElement
{
    Altar,
    Arena,
    Portal
}
