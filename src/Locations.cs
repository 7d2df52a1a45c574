/// <summary>
/// The game's worlds and the cavern; ProgressController keys difficulties by them.
/// </summary>
public enum Locations
{
    None,
    World1,
    World2,
    World3,
    World4,
    World5,
    World6,
    Cavern
}
