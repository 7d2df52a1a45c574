/*
 * A world card bound to a CommonLocationModel. InitializeCard stores the model, then sets the
 * background sprite, the child overlay texture and the child label to match the unlock state. Taps
 * raise OnCardClicked with the card itself. Components are fetched on first use and cached, and
 * the model must be set before IsUnlocked or the label are used.
 */
using System;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class UIWorldCard : View<App>
{
    private Image _imageCashed;
    private RectTransform _rectCashed;
    private OverlayTexture _innerTexture;
    private Text _innerText;

    [Header("Backgrounds")]
    public Sprite LockSprite;
    public Sprite UnlockSprite;

    [Header("Text Backgrounds")]
    public Texture2D TextBackgroundActive;
    public Texture2D TextBackgroundUnactive;

    /// <summary>
    /// Starts with an empty handler so OnCardClick can raise it without a null check.
    /// </summary>
    public event Action<UIWorldCard> OnCardClicked = (a) => { };

    public Image ImageCashed
    {
        get
        {
            if (_imageCashed == null)
            {
                _imageCashed = GetComponent<Image>();
            }
            return _imageCashed;
        }
    }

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

    public OverlayTexture TextureInnerCashed
    {
        get
        {
            if (_innerTexture == null)
            {
                // GetComponentInChildren also checks this object itself before its children.
                _innerTexture = GetComponentInChildren<OverlayTexture>();
            }
            return _innerTexture;
        }
    }

    public UnityEngine.UI.Text TextInnerCashed
    {
        get
        {
            if (_innerText == null)
            {
                _innerText = GetComponentInChildren<UnityEngine.UI.Text>();
            }
            return _innerText;
        }
    }

    public LocationsModel.CommonLocationModel Model { get; private set; }

    public void InitializeCard(LocationsModel.CommonLocationModel model)
    {
        Model = model;
        InitUIElements();
    }

    public void OnCardClick()
    {
        OnCardClicked(this);
    }

    private void InitUIElements()
    {
        if (IsUnlocked)
        {
            ImageCashed.sprite = UnlockSprite;
            TextureInnerCashed.overlayTexture = TextBackgroundActive;
        }
        else
        {
            ImageCashed.sprite = LockSprite;
            TextureInnerCashed.overlayTexture = TextBackgroundUnactive;
        }

        // Only Russian breaks the upper-cased name at spaces. UILocationsWidget does this for
        // every non-English localization.
        TextInnerCashed.text = app.model.Settings.CurrentLocalization == Localization.Russian ? Model.DisplayedName.ToUpper().Replace(" ", "\n") : Model.DisplayedName.ToUpper();
    }

    public bool IsUnlocked
    {
        get
        {
            return Model.IsUnlocked;
        }
    }
}
