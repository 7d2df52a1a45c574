/// <summary>
/// Marker interface for rewards that can be applied; it declares no members.
/// </summary>
public interface IApplicableReward
{
}
