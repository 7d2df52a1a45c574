/// <summary>
/// src names no easter egg and nothing finds one; eggs are stored by number.
/// </summary>
public enum EasterEgg
{
}
