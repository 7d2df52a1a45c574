/*
 * Switches a button between enabled and disabled looks by swapping its background sprite and the
 * overlay texture of its text element. It can also tie the button's interactability to that state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class UIButtonTextureOverrider : MonoBehaviour
{
    private Image _cachedImage;
    private Button _cachedButton;
    [SerializeField] [Header("UI-Elements")] private OverlayTexture _textElement;

    [SerializeField]
    [Header("Back texture sprites")]
    private Sprite _backEnabled;

    [SerializeField] private Sprite _backDisabled;
    [SerializeField]
    [Header("Text texture sprites")]
    private Texture2D _textEnabled;

    [SerializeField] private Texture2D _textDisabled;

    /// <summary>
    /// When set, SetEnabled also drives Button.interactable; otherwise interactability is left as
    /// it is.
    /// </summary>
    [SerializeField] private bool _interactableThenEnabled;

    /// <summary>
    /// Fetched on first use; RequireComponent ensures the Image exists on this object.
    /// </summary>
    public Image ImageCached
    {
        get
        {
            if (_cachedImage == null)
            {
                _cachedImage = GetComponent<Image>();
            }

            return _cachedImage;
        }
    }

    public Button ButtonCached
    {
        get
        {
            if (_cachedButton == null)
            {
                _cachedButton = GetComponent<Button>();
            }

            return _cachedButton;
        }
    }

    /// <summary>
    /// Mirrors the last SetEnabled argument and stays false until the first call.
    /// </summary>
    public bool IsEnabled
    {
        get;
        private set;
    }

    public void SetEnabled(bool isEnabled)
    {
        ImageCached.sprite = isEnabled ? _backEnabled : _backDisabled;
        // _textElement must be assigned in the inspector, or this line throws.
        _textElement.overlayTexture = isEnabled ? _textEnabled : _textDisabled;

        if (_interactableThenEnabled)
        {
            ButtonCached.interactable = isEnabled;
        }

        IsEnabled = isEnabled;
    }
}
