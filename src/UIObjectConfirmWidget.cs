/*
 * Confirmation popup for unlocking an item category. Initialize stores the model, sets a localized
 * header and fills in the unlock cost for each currency, and Show and Hide toggle the attached
 * UIElement. The Apply and Cancel handlers raise OnUnlockApplied or OnUnlockCanceled with the
 * stored model and then hide the popup, so Initialize must run first or the listeners receive a
 * null model.
 */
using System;
using DoozyUI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIElement))]
public class UIObjectConfirmWidget : MonoBehaviour
{
    private UIElement _uiElement;

    [SerializeField] private Text _headerText;
    [SerializeField] private Text _coinsText;
    [SerializeField] private Text _blueCrystalsText;
    [SerializeField] private Text _redCrystalsText;
    [SerializeField] private Text _greenCrystalsText;

    private ItemsModel _model;

    /// <summary>
    /// Both events start with an empty handler, so raising them needs no null check even when
    /// nothing has subscribed.
    /// </summary>
    public event Action<ItemsModel> OnUnlockApplied = (model) => { };
    public event Action<ItemsModel> OnUnlockCanceled = (model) => { };

    public UIElement UIElementCached
    {
        get
        {
            // The UIElement is fetched on first use and cached for later calls.
            if (_uiElement == null)
            {
                _uiElement = GetComponent<UIElement>();
            }

            return _uiElement;
        }
    }

    public void Show()
    {
        UIElementCached.Show(false);
    }


    public void Hide()
    {
        UIElementCached.Hide(false);
    }


    public void Initialize(ItemsModel model)
    {
        _model = model;
        // LevelString reads _model, so _model has to be assigned before this line runs.
        _headerText.text = LevelString;
        // Each cost row is the parent object of its text and is shown only for a positive amount;
        // for example, a cost of 0 coins and 5 blue crystals leaves only the blue crystal row
        // visible.
        _coinsText.transform.parent.gameObject.SetActive(model.UnlockCost.Coins > 0);
        _blueCrystalsText.transform.parent.gameObject.SetActive(model.UnlockCost.BlueCrystals > 0);
        _redCrystalsText.transform.parent.gameObject.SetActive(model.UnlockCost.RedCrystals > 0);
        _greenCrystalsText.transform.parent.gameObject.SetActive(model.UnlockCost.GreenCrystals > 0);
        
        // Every text is still written, including zero amounts in rows that are hidden.
        _coinsText.text = model.UnlockCost.Coins.ToString();
        _blueCrystalsText.text = model.UnlockCost.BlueCrystals.ToString();
        _redCrystalsText.text = model.UnlockCost.RedCrystals.ToString();
        _greenCrystalsText.text = model.UnlockCost.GreenCrystals.ToString();
    }

    public void OnApplyHandler()
    {
        OnUnlockApplied(_model);
        Hide();
    }

    public void OnCancelHandler()
    {
        OnUnlockCanceled(_model);
        Hide();
    }

    private string LevelString
    {
        get
        {
            // Maps each item category to a localization key and upper-cases the result. Sweets
            // uses the Candies key, and any category not listed shows the literal UNKNOWN.
            switch (_model.code)
            {
                case ItemType.Animals:
                    return ScriptLocalization.Get("Game/Objects types/Animals").ToUpper();
                case ItemType.Alphabet:
                    return ScriptLocalization.Get("Game/Objects types/Alphabet").ToUpper();
                case ItemType.Fruits:
                    return ScriptLocalization.Get("Game/Objects types/Fruits").ToUpper();
                case ItemType.Sweets:
                    return ScriptLocalization.Get("Game/Objects types/Candies").ToUpper();
                case ItemType.Flowers:
                    return ScriptLocalization.Get("Game/Objects types/Flowers").ToUpper();
                case ItemType.Cars:
                    return ScriptLocalization.Get("Game/Objects types/Cars").ToUpper();
                default:
                    return "UNKNOWN";
            }
        }
    }
}
