/// <summary>
/// The fifteen cave parts that CaveController unlocks, each at a configured cost.
/// </summary>
public enum CaveElement
{
    Food,
    Lair,
    Circle,
    Pool,
    Roots,
    Spiders,
    Crystals,
    Mushrooms,
    Vegetation,
    Tree,
    Bats,
    Butterflies,
    Fishes,
    Fireflies,
    Arena
}
