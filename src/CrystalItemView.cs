/// <summary>
/// A game treasure that keeps all GameTreasureItemView behaviour unchanged.
/// </summary>
public class CrystalItemView : GameTreasureItemView
{
}
