/*
 * Shows only the icons whose control mode matches the player's current mode, refreshing each time
 * the button is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIControlModeButton : thelab.mvc.View<App>
{
    public List<ControlModeButtonSettings> ButtonSettings = new List<ControlModeButtonSettings>();

    void OnEnable()
    {
        Reinitialize();
    }

    public void Reinitialize()
    {
        foreach (var b in ButtonSettings)
        {
            b.Icon.gameObject.SetActive(b.Mode == app.model.Game.Player.ControlMode);
        }
    }
}

[System.Serializable]
public class ControlModeButtonSettings
{
    public ControlMode Mode;
    public UnityEngine.UI.Image Icon;
}
