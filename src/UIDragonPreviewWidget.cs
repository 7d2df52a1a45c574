/*
 * Shows one dragon in a preview panel. Initialize takes a DragonResource, fills the header and
 * price, spawns the dragon's UI prefab under the anchor set for its DragonType, and shows a single
 * action button. The button follows the model: Buy if the dragon is not bought, Apply if it is
 * bought but not selected, and Skins if it is selected. UnlockWithEffects hides the buttons and
 * starts the lock dissolve and sound, then turns on particles halfway through the dissolve. After
 * a further delay it refreshes the buttons and calls the caller's callback. Initialize must run
 * before the Is* properties, since they read the stored resource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using ObreMex;
using ObreMex.SuperInvoke;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

public class UIDragonPreviewWidget : View<App>
{
    public enum ButtonState
    {
        Buy,
        Apply,
        Skins
    }
    
    [Serializable]
    public struct ButtonFromState
    {
        public ButtonState State;
        public UIButton Button;
    }
    
    [SerializeField] private Text _dragonHeader;
    
    [Serializable]
    public struct ViewPositionFromDragon
    {
        public DragonType Type;
        public Transform ViewPosition;
    }
    
    /// <summary>
    /// Maps each DragonType to the Transform that the spawned prefab is parented under; GetPosition
    /// uses the first match.
    /// </summary>
    [SerializeField] private ViewPositionFromDragon[] _viewPositions;
    public UIPriceWidget DragonPrice;
    
    [Header("Кнопки действий;")] 
    public ButtonFromState[] Buttons;
    
    /// <summary>
    /// Set by Initialize; IsDragonBought and IsDragonActive read it.
    /// </summary>
    private DragonResource _resource;
    /// <summary>
    /// The previous preview instance, destroyed when Initialize runs again so only one dragon is
    /// shown at a time.
    /// </summary>
    private GameObject _instantiatedDragon;
    
    [SerializeField] private UIElement _buttonsWidget;
    [SerializeField] private ParticleSystem _particleSystem;
    [SerializeField] private Dissolve _lockSprite;
    
    
    [Header("PreEffectTimes")]
    public float PreDissolveTime;

    /// <summary>
    /// Fraction of the particle system's duration to wait before the unlock callback; for example,
    /// a duration of 2 s and a value of 0.5 give a 1 s wait.
    /// </summary>
    [Range(0f, 1f)] public float EffectDelayPercent;

    public UIButton ApplyButton;
    
    public void Initialize(DragonResource resource)
    {
        _resource = resource;
        _dragonHeader.text = resource.DisplayedName.ToUpper();
        DragonPrice.Initialize(resource.GetCost());
        // The lock overlay is shown only for dragons that are not yet bought.
        IsLockerDisplayed = !IsDragonBought;
        
        ReInitializeAction();

        // Resets the lock overlay's dissolve state before any new unlock effect.
        _lockSprite.ShowImmediately();
        _lockSprite.Value = 0;
        
        // A failure while spawning the prefab is logged rather than thrown, so the particle system
        // below is still turned off.
        try
        {
            if (_instantiatedDragon != null)
                Destroy(_instantiatedDragon);
            
            var prefab = app.view.Game.Dragons.GetDragonUIView(resource);
            // Instantiated under the anchor; position and rotation are then zeroed so the model
            // sits exactly on that anchor.
            _instantiatedDragon = Instantiate(prefab, GetPosition(resource.GetDragonType()));
            if (_instantiatedDragon != null)
            {
                _instantiatedDragon.transform.localPosition = Vector3.zero;
                _instantiatedDragon.transform.localRotation = Quaternion.identity;
                var dragonView = _instantiatedDragon.GetComponent<DragonView>();
                // A dragon that is not the selected one is shown with IsStaying set.
                dragonView.IsStaying = !IsDragonActive;
                // The resource's first skin, or null if it has none.
                var defaultSkin = resource.GetSkins().FirstOrDefault();
                dragonView.SetSkin(defaultSkin);
                var dragonModel = app.model.Game.Dragons.GetByResourceId(resource.GetIdentifier());
                // The model is looked up by resource id; if there is none, the view is not
                // initialized with a model.
                if(dragonView != null && dragonModel != null)
                    dragonView.Initialize(dragonModel);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        
        _particleSystem.gameObject.SetActive(false);
    }

    
    /// <summary>
    /// Uses the first anchor matching the type; with no match, the default struct gives a null
    /// Transform and Instantiate places the dragon without a parent.
    /// </summary>
    Transform GetPosition(DragonType type) => _viewPositions.FirstOrDefault(p => p.Type == type).ViewPosition;

    public void HideButtons()
    {
        _buttonsWidget.Hide(false);
    }

    public void ShowButtons()
    {
        _buttonsWidget.Show(false);
    }
    
    /// <summary>
    /// Called again after an unlock so that the visible button matches the new purchase and
    /// selection state.
    /// </summary>
    public void ReInitializeAction()
    {
        if (!IsDragonBought)
            SetButtonActive(ButtonState.Buy);
        else if (!IsDragonActive)
            SetButtonActive(ButtonState.Apply);
        else
            SetButtonActive(ButtonState.Skins);
    }

    public void UnlockWithEffects(Action callback)
    {
        HideButtons();
        _lockSprite.TriggerDissolve();
        app.controller.Sounds.PlaySoundAndForget("UI", "UI-EffectLock");
        // Runs after half the lock's dissolve time, so the particles appear midway through the
        // dissolve.
        SuperInvoke.Run(() =>
        {
            _particleSystem.gameObject.SetActive(true);
            StartCoroutine(TriggerDissolveCallback(() =>
            {
                ReInitializeAction();
                ShowButtons();
                _particleSystem.gameObject.SetActive(false);
                callback.Invoke();
            }));
        }, _lockSprite.Time/2);
    }

    /// <summary>
    /// Waits in real time, so the delay still passes when Time.timeScale is 0.
    /// </summary>
    IEnumerator TriggerDissolveCallback(Action callback)
    {
        yield return new WaitForSecondsRealtime(_particleSystem.duration * EffectDelayPercent);
        callback.Invoke();
    }

    public bool IsDragonBought => app.model.Game.Dragons.IsBought(_resource.GetDragonType());
    
    /// <summary>
    /// Compares the selected dragon's resource by reference with the stored resource.
    /// </summary>
    public bool IsDragonActive => app.model.Game.Dragons.SelectedDragon.Resource == _resource;

    public bool IsLockerDisplayed
    {
        get => _lockSprite.gameObject.activeSelf;
        set => _lockSprite.gameObject.SetActive(value);
    }
    
    
    public UIButton GetActionButton(ButtonState state)
    {
        // Returns the first entry with that state; if there is none, the default struct yields a
        // null button.
        return Buttons.FirstOrDefault(b => b.State == state).Button;
    }

    public IEnumerable<UIButton> GetButtonsWithout(ButtonState state)
    {
        // Returns entries with any other state, so all duplicates of the given state are excluded.
        return Buttons.Where(b => b.State != state).Select(b => b.Button);
    }
    /// <summary>
    /// Enables the button for the given state and disables every button of another state; if
    /// Buttons has no entry for the state, GetActionButton returns null and this call throws.
    /// </summary>
    public void SetButtonActive(ButtonState state)
    {
        GetActionButton(state).gameObject.SetActive(true);
        foreach (var button in GetButtonsWithout(state))
            button.gameObject.SetActive(false);
    }
}
