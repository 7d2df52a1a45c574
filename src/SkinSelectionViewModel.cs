  /// <summary>
  /// Wraps one dragon skin resource so a grid element can receive it as its data.
  /// </summary>
  public class SkinSelectionViewModel
  {
    public SkinSelectionViewModel(DragonSkinResource resource)
    {
      Resource = resource;
    }

    public DragonSkinResource Resource { get; private set; }
  }
