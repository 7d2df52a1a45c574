/// <summary>
/// Names each power-up; PowerUpView and the power-up execute and upgrade calls are keyed by it.
/// </summary>
public enum PowerUpId
{
    Timer,
    Objects,
    Speed,
    Treasures,
    Double,
    Hide
}
