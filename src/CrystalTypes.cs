/// <summary>
/// Crystal colours plus Coin, which CaveAwardsView uses to mark coin treasures.
/// </summary>
public enum CrystalTypes
{
    Red,
    Blue,
    Green,
    Coin
}
