/*
 * VR row on the settings screen. It shows the text passed to SetValue and exposes its
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class UIVRSelector : MonoBehaviour
{
    public Text IsVRActiveText;
    public SettingsMenuPanel SettingsPanel;

    public void SetValue(string value)
    {
        IsVRActiveText.text = value;
    }

    /// <summary>
    /// Looked up on first use and kept for later reads.
    /// </summary>
    private RectTransform _rectTransform;
    public RectTransform RectCashed
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }

    }
}
