/// <summary>
/// Names which bound is meant, the minimum or the maximum.
/// </summary>
public enum Limit
{
    Min,
    Max
}
