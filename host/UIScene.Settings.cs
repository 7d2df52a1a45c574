// What the settings panel still lacks (issue "Settings, sound and language"): the language row's
// dimmed look while blocked, the VR and control mode rows, and the panel's SettingsView.
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        static partial void BuildSettingsParts(Canvas canvas, Transform panels)
        {
            var settings = panels.Find("Settings").GetComponent<SettingsMenuPanel>();
            settings.LanguageSelector.BlockedAlpha = 0.5f;
            settings.gameObject.AddComponent<SettingsView>();
            // As in a Unity scene, the panel is live as the scene loads: its Start puts the saved volumes through
            // the sliders to Master Audio before the player opens it. DoozyUI hides it once it has started.
            settings.gameObject.SetActive(true);
            settings.Invoke(nameof(PanelView.Hide), 0);

            var vr = Add<UIVRSelector>(settings);
            vr.IsVRActiveText = Add<Text>(vr, "VR");
            vr.SettingsPanel = settings;
            var mode = Add<UIModeSelector>(settings);
            mode.ModeText = Add<Text>(mode, "Mode");
            mode.SettingsPanel = settings;
        }
    }
}
