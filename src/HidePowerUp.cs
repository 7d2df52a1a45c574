/// <summary>
/// Power-up identified by the Hide id; it adds nothing else to its base class.
/// </summary>
public class HidePowerUp : AbstractPowerUp<HideBasicParams>
{
    public override PowerUpId Id
    {
        get { return PowerUpId.Hide; }
    }
}
