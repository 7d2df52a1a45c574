/// <summary>
/// Wraps one cover resource so the grid can bind one element per cover.
/// </summary>
public class CoverScelectionViewModel
{
	public CoverScelectionViewModel(ItemCoverResource resource)
	{
		Resource = resource;
	}

	public ItemCoverResource Resource { get; private set; }
}
