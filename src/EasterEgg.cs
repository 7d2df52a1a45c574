/// <summary>
/// Nothing in the game finds an easter egg yet; found eggs are stored by number.
/// </summary>
public enum EasterEgg
{
}
