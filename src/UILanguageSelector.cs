/*
 * Language row on the settings screen. It shows the language name the caller passes in, forwards
 * next and previous presses to SettingsPanel.SwitchLocalization, and can block itself by dimming
 * to BlockedAlpha and turning off interaction on its CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class UILanguageSelector : MonoBehaviour
{
    public Text LanguageText;
    public SettingsMenuPanel SettingsPanel;

    [Header("Blocked")]
    public CanvasGroup Widget;
    public float BlockedAlpha;

    public void SetValue(string value)
    {
        LanguageText.text = value;
    }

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

    public void OnNextBtnHandler()
    {
        SettingsPanel.SwitchLocalization(Order.Next);
    }

    public void OnPrevBtnHandler()
    {
        SettingsPanel.SwitchLocalization(Order.Previous);
    }

    public void SetBlocked(bool blocked)
    {
        // Unblocking always restores full opacity, whatever the alpha was before.
        Widget.alpha = blocked ? BlockedAlpha : 1f;
        Widget.interactable = !blocked;
    }
}
