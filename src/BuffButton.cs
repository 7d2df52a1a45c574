/*
 * Drives one power-up button from the shared power-up model's events. Each handler checks the
 * event's id against BuffCode, so only this button's own power-up changes it. Activation plays a
 * sound, locks the button, turns on the effect objects and sets the animator's Active flag.
 * Stopping locks the button, clears the effects and starts a coroutine that drains BuffFilledImage
 * from full to empty. Becoming available unlocks the button, cancels that drain and hides the
 * fill. Awake subscribes the three handlers and OnDestroy removes them; Call only forwards a click
 * to the power-up controller, whose events then come back here.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class BuffButton : BuffUIView
{
    public Image ButtonImage;
    public Image BuffFilledImage;

    [Header("Effects")] public List<GameObject> ActveEffects;

    [SoundGroup] [Header("Sounds")] public string SoundGroup;
    public string SoundName;

    private Animator _buttonAnimator;

    private Button _cachedButton;

    /// <summary>
    /// Adds a Button component on first use if the object has none, then reuses the cached
    /// reference for every later interactable change.
    /// </summary>
    private Button cachedButton
    {
        get
        {
            if (_cachedButton == null)
            {
                _cachedButton = gameObject.AddMissingComponent<Button>();
            }

            return _cachedButton;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // These events fire for every power-up, not only this one, which is why each handler
        // begins with the BuffCode check.
        app.model.Game.PowerUps.OnPowerUpActivate += OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped += OnPowerUpStopped;
        app.model.Game.PowerUps.OnPowerUpBecomeAvailable += OnPowerUpBecomeAvailable;

        // Can be null; every animator call below is wrapped in a check, so the button also works
        // without an Animator.
        _buttonAnimator = GetComponent<Animator>();
    }

    void OnDestroy()
    {        
        app.model.Game.PowerUps.OnPowerUpActivate -= OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped -= OnPowerUpStopped;
        app.model.Game.PowerUps.OnPowerUpBecomeAvailable -= OnPowerUpBecomeAvailable;
    }

    public void Start()
    {
        // Starts with the fill hidden and every effect object off; only the activation event turns
        // the effects on.
        BuffFilledImage.gameObject.SetActive(false);

        foreach (var activeEffect in ActveEffects)
        {
            activeEffect.SetActive(false);
        }
    }

    private void OnPowerUpActivate(IPowerUp powerUp)
    {
        if (powerUp.Id != BuffCode)
        {
            return;
        }
        
        app.controller.Sounds.PlaySoundAndForget(SoundGroup, SoundName);

        var buffDuration = app.model.Game.PowerUps.GetById(BuffCode).Duration;
        // Cancels a cooldown drain that may still be running, so it can't keep lowering the fill
        // while the power-up is active again.
        StopAllCoroutines();

        cachedButton.interactable = false;

        foreach (var activeEffect in ActveEffects)
        {
            activeEffect.SetActive(true);
        }

        if (_buttonAnimator)
        {
            _buttonAnimator.SetBool("Active", true);
        }
    }

    private void OnPowerUpStopped(IPowerUp powerUp)
    {
        if (powerUp.Id != BuffCode)
        {
            return;
        }

        StopAllCoroutines();
        BuffFilledImage.fillAmount = 1f;
        cachedButton.interactable = false;
        // Unity can't start a coroutine on an inactive object, so the drain only starts when the
        // button is active in the hierarchy. Otherwise the fill stays at 1 and the button stays
        // locked until the available event.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(BuffCooldownCoroutine(app.model.Game.PowerUps.GetById(BuffCode).CooldownTime));
        }

        foreach (var activeEffect in ActveEffects)
        {
            activeEffect.SetActive(false);
        }

        if (_buttonAnimator)
        {
            _buttonAnimator.SetBool("Active", false);
        }
    }

    private void OnPowerUpBecomeAvailable(IPowerUp powerUp)
    {
        if (powerUp.Id != BuffCode)
        {
            return;
        }

        // Stops a drain that is still running so it can't write over the fill that is zeroed and
        // hidden here.
        StopAllCoroutines();
        cachedButton.interactable = true;
        BuffFilledImage.fillAmount = 0;
        BuffFilledImage.gameObject.SetActive(false);

        if (_buttonAnimator)
        {
            _buttonAnimator.SetTrigger("BecomeAvailable");
        }
    }

    public void Call()
    {
        app.controller.PowerUps.ExecutePowerUp(BuffCode);
    }


    private IEnumerator BuffSliderCoroutine(float buffDuration)
    {
        
        BuffFilledImage.fillAmount = 0f;
        BuffFilledImage.gameObject.SetActive(true);
        while (BuffFilledImage.fillAmount < 1f)
        { 
            float step = (1f/(buffDuration))*Time.deltaTime;
            BuffFilledImage.fillAmount += step;
            yield return new WaitForEndOfFrame();
        }
    }
    
    /// <summary>
    /// Drains the fill at 1/cooldown per second. With cooldown 4 at 60 fps, each frame removes
    /// about 0.0042, so the fill empties in about 4 s. The 0.05 s pause before the loop uses scaled
    /// time.
    /// </summary>
    private IEnumerator BuffCooldownCoroutine(float cooldown)
    {
        BuffFilledImage.fillAmount = 1f;
        BuffFilledImage.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        while (BuffFilledImage.fillAmount > 0f)
        {
            float step = (1f / cooldown) * Time.deltaTime;
            BuffFilledImage.fillAmount -= step;
            yield return new WaitForEndOfFrame();
        }
    }
}
