using thelab.mvc;

/// <summary>
/// Opens the altar menu (the content category panel) when the altar is tapped. While the menu is
/// open the player's control is frozen; HideMenu returns to the cave HUD.
/// </summary>
public class CaveAltarMenuOpener : View<App>, ICaveInteractable
{
    public bool IsMenuShowed { get; private set; }

    /// <summary>
    /// A disabled opener ignores taps, so the tutorial can lock the altar.
    /// </summary>
    public void Interact()
    {
        if (!enabled || IsMenuShowed)
        {
            return;
        }

        ShowMenu();
    }

    public void ShowMenu()
    {
        IsMenuShowed = true;
        app.controller.Game.Player.FreezeControl();
        app.controller.Panels.MoveOnToPanel<ContentCategoryPanel>();
    }

    public void HideMenu()
    {
        if (!IsMenuShowed)
        {
            return;
        }

        IsMenuShowed = false;
        app.controller.Panels.MoveOnToPanel<CaveHudPanel>();
        app.controller.Game.Player.ReleaseControl();
    }
}
