/// <summary>
/// Whether all checks must hold, or any one suffices.
/// </summary>
public enum CheckMode
{
    All,
    Any
}
