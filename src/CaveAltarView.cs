using thelab.mvc;

/// <summary>
/// The cave altar: its menu opener and its world tooltip.
/// </summary>
public class CaveAltarView : View<App>
{
    public CaveAltarMenuOpener MenuOpener;
    public CaveInteractableTooltip AltarTooltip;
}
