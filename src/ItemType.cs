/// <summary>
/// Item categories; ProgressController keys prizes and unlocks by them.
/// </summary>
public enum ItemType
{
    Alphabet,
    Animals,
    Fruits,
    Sweets,
    Flowers,
    Cars,
    Crystals,
    Coins
}
