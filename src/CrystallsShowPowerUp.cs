/// <summary>
/// Power-up with the Treasures id that exposes a radius read from its parameters.
/// </summary>
public class CrystallsShowPowerUp : AbstractPowerUp<TreasuresBasicParams>
{
    public float Radius
    {
        get { return GetParameters().Radius; }

    }

    public override PowerUpId Id
    {
        get { return PowerUpId.Treasures; }
    }
}
