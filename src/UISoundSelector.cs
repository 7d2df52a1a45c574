/*
 * Sound volume row. It converts between a level on a 0–1 scale and a slider on a 0–100 scale, and
 * sends slider changes to SettingsPanel.SetSoundLevel.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class UISoundSelector : MonoBehaviour
{
    public Slider SoundSlider;
    public SettingsMenuPanel SettingsPanel;

    private RectTransform _rectCashed;
    public RectTransform RectCashed
    {
        get
        {
            if (_rectCashed == null)
            {
                _rectCashed = GetComponent<RectTransform>();
            }
            return _rectCashed;
        }
    }

    public void SetValue(float value)
    {
        SoundSlider.value = value * 100;
    }

    public void OnValueChanged(float value)
    {
        // Example: slider value 80 sends a level of 0.8.
        SettingsPanel.SetSoundLevel(value/100);
    }
}
