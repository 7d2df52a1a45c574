/*
 * Support form panel that checks an email address and a message body and colours any invalid
 * field. When both are valid, it sends the text through the mail model and hides the panel.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

public class UISupportWidget : PanelView
{
    [SerializeField] private InputField _emailInput;
    [SerializeField] private InputField _bodyInput;
    [SerializeField] private int _bodyMaxSymbols;
    [SerializeField] private int _bodyMinSymbols;
    [SerializeField] private Color _wrongInputColor;
    [SerializeField] private Color _normalInputColor;


    public void OnSupportCancelBtnClick()
    {
        UIElement.Hide(false);
    }

    public void OnSupportApplyBtnClick()
    {
        // If validation fails, the panel stays open and the invalid fields stay highlighted for
        // correction.
        if (CheckFields())
        {
            app.model.Data.Mail.SendWithTextAndEmail(_bodyInput.text, _emailInput.text);
            UIElement.Hide(false);
        }
    }

    public bool CheckFields()
    {
        // Both fields are recoloured on every check, so a field that has been corrected goes back
        // to the normal colour.
        SetFieldColor(_emailInput, IsEmailValid ? _normalInputColor : _wrongInputColor);
        SetFieldColor(_bodyInput, IsBodyValid ? _normalInputColor : _wrongInputColor);
        return IsEmailValid && IsBodyValid;
    }

    #region Fields

    private bool IsEmailValid
    {
        get { return app.model.Data.Mail.IsValidEmailAddress(_emailInput.text.ToLower()); }
    }

    private bool IsBodyValid
    {
        // Both bounds are exclusive: with a minimum of 10 and a maximum of 500, only lengths from
        // 11 to 499 pass.
        get { return _bodyInput.text.Length > _bodyMinSymbols && _bodyInput.text.Length < _bodyMaxSymbols; }
    }

    private void SetFieldColor(InputField field, Color color)
    {
        // A new ColorBlock replaces the old one. It copies the multiplier, disabled colour, fade
        // duration and pressed colour, sets normal and highlighted to the given colour, and leaves
        // any member not listed at its default value.
        field.colors = new ColorBlock()
        {
            colorMultiplier = field.colors.colorMultiplier,
            disabledColor = field.colors.disabledColor,
            fadeDuration = field.colors.fadeDuration,
            normalColor = color,
            highlightedColor = color,
            pressedColor = field.colors.pressedColor
        };
    }

    #endregion


    #region PanelView

    public override void Initialize()
    {
    }

    #endregion
}
