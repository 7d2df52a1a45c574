/// <summary>
/// Power-up identified by the Objects id; it adds nothing else to its base class.
/// </summary>
public class HiddenTooltipPowerUp : AbstractPowerUp<ObjectsBasicParams>
{
    public override PowerUpId Id
    {
        get { return PowerUpId.Objects; }
    }
}
