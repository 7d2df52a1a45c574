/// <summary>
/// Dragon kinds that choose the prefabs spawned in the arena and levels.
/// </summary>
public enum DragonType
{
    Mouse,
    Tiger,
    Water
}
