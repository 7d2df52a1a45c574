/// <summary>
/// A navigation direction: next, previous, or back.
/// </summary>
public enum Order
{
    Next,
    Previous,
    Back
}
