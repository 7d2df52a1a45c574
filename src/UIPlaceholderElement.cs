/*
 * A placeholder background slot built on a DoozyUI UIElement. It can show or hide itself along
 * with its effect objects, hold a sprite whose aspect ratio drives the AspectRatioFitter, and
 * change the image's alpha and colour separately. An optional fade image gets a UIWidget in Awake
 * and can be shown or hidden over it with the configured fade colour.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

/// <summary>
/// Элемент плейсхолдера состоит из
/// Аспектфитера
/// Рект трансформа
/// Юи елемента
/// Для ассинхронного появления использовать ui элемент
/// Для првоерки активности использовать ui элемент
/// </summary>
[RequireComponent(typeof(AspectRatioFitter))]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(UIElement))]
public class UIPlaceholderElement : View<App>
{
    public enum ElementType
    {
        Main,
        Location,
        Cave
    }

    /// <summary>
    /// Lets UIPlaceholderView tell elements apart; it finds the first element of each type.
    /// </summary>
    [SerializeField]
    private UIPlaceholderElement.ElementType _type;

    [SerializeField]
    private Image _innerImage;

    [SerializeField]
    private Image _fadeImage;

    [SerializeField]
    private GameObject[] _effects; 

    private UIWidget _fadeWidget;

    private UIElement _cachedUIElement;
    private RectTransform _cachedRectTransform;
    private AspectRatioFitter _cachedAspectRatioFitter;

    private float _nativeAlpha;

    private Color _fadeColor
    {
        get { return app.model.Data.Configuration.NewConfig.General.Background.MainFadeColor; }
    }

    public UIElement UIElementCached
    {
        get
        {
            if (_cachedUIElement == null)
            {
                _cachedUIElement = GetComponent<UIElement>();
            }

            return _cachedUIElement;
        }
    }

    public RectTransform RectTransformCached
    {
        get
        {
            if (_cachedRectTransform == null)
            {
                _cachedRectTransform = GetComponent<RectTransform>();
            }

            return _cachedRectTransform;
        }
    }

    public AspectRatioFitter AspectRatioFitterCached
    {
        get
        {
            if (_cachedAspectRatioFitter == null)
            {
                _cachedAspectRatioFitter = GetComponent<AspectRatioFitter>();
            }

            return _cachedAspectRatioFitter;
        }
    }

    public bool IsShowing
    {
        get { return UIElementCached.isVisible; }
    }

    public UIPlaceholderElement.ElementType Type
    {
        get { return _type; }
    }

    public override void Awake()
    {
        base.Awake();
        // Records the inner image's alpha as set in the scene before any code changes it.
        _nativeAlpha = _innerImage.color.a;

        //fade image settings
        if (_fadeImage)
        {
            // Ensures the fade image has a UIWidget and hides it instantly, so the overlay starts
            // invisible.
            _fadeWidget = _fadeImage.gameObject.AddMissingComponent<UIWidget>();
            _fadeWidget.Hide(0f, null);
        }
    }

    public void Show()
    {
        // Does nothing when already visible, so its effects are not toggled again.
        if (UIElementCached.isVisible)
        {
            return;
        }

        foreach (var item in _effects)
        {
            item.gameObject.SetActive(true);
        }

        UIElementCached.Show(false);
    }

    public void Hide()
    {
        if (!UIElementCached.isVisible)
        {
            return;
        }

        foreach (var item in _effects)
        {
            item.gameObject.SetActive(false);
        }

        UIElementCached.Hide(false);
    }

    public void RemoveSprite()
    {
        _innerImage.sprite = null;
        _innerImage.color = Color.black;
    }

    public void SetSprite(Sprite sprite)
    {
        // Aspect taken from the sprite's world bounds: 20×10 units gives 2. A null sprite throws
        // here.
        var aspect = sprite.bounds.size.x / sprite.bounds.size.y;

        AspectRatioFitterCached.aspectRatio = aspect;
        _innerImage.sprite = sprite;
        // Resets to opaque white, so alpha and colour must be applied after this call.
        _innerImage.color = Color.white;
    }

    public void SetAlpha(float alpha)
    {
        // Changes alpha only, and SetColor changes RGB only, so the two can be called in either
        // order.
        _innerImage.color = new Color(_innerImage.color.r, _innerImage.color.g, _innerImage.color.b, alpha);
    }

    public void SetColor(Color color)
    {
        _innerImage.color = new Color(color.r, color.g, color.b, _innerImage.color.a);
    }

    /// <summary>
    /// Shows the fade overlay in the configured colour. It does nothing without a fade image or
    /// widget, or when the overlay is already visible.
    /// </summary>
    public void FadeOut()
    {
        if (_fadeImage == null || _fadeWidget == null)
            return;

        if (_fadeWidget.isVisible)
            return;

        _fadeImage.color = _fadeColor;
        _fadeWidget.ShowWidget();
    }

    /// <summary>
    /// Hides the fade overlay, refreshing its colour first. It does nothing when the overlay is
    /// already hidden.
    /// </summary>
    public void FadeIn()
    {
        if (_fadeImage == null || _fadeWidget == null)
            return;

        if (!_fadeWidget.isVisible)
            return;
        _fadeImage.color = _fadeColor;

        _fadeWidget.HideWidget();
    }
}
