/*
 * Shows a currency total in one text and a coloured pop-up delta in another. SetWithAnimation
 * stops any running count-up and routes a change through Popup, either at once or spread over
 * AddCoinsDuration. Popup adds to the total and accumulates the delta while the pop-up is up. It
 * then restarts a DOTween sequence that fades the pop-up in, holds it, fades it out and resets the
 * delta to zero. Both values are parsed back from their texts, so the texts must always hold plain
 * integers.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

public class UICurrencyPopUpWidget : View<App>
{
    public float AddCoinsDuration;
 
    private Sequence _sequence;

    [SerializeField] private Text _currencyText;
    [SerializeField] private Text _popUpText;
    [SerializeField] private UIWidget _popUpWidget;

    public float FadeTime = .5f;
    public float ShowTime = 1f;

    [SerializeField]
    private Color _increaseColor;
    [SerializeField]
    private Color _decreaseColor;

    [SoundGroupAttribute]
    public string AddSoundGroup;
    public string AddSoundName;

    private void OnEnable()
    {
        // Starts each enable with the pop-up invisible and its delta at zero.
        _popUpWidget.alpha = 0f;
        PopUpValue = 0;
    }

    public bool IsShowed
    {
        get; private set;
    }

    public int CurrentValue
    {
        get
        {
            // Reads the value back from the label, so text written there by anything else must
            // parse as an integer.
            return int.Parse(_currencyText.text);
        }
        set
        {
            _currencyText.text = value.ToString();
        }
    }

    public int PopUpValue
    {
        get
        {
            // Strips the "+" that the setter adds to positive values before parsing.
            return int.Parse(_popUpText.text.Replace("+", string.Empty));
        }
        set
        {
            // Zero counts as an increase for colour; only values above zero get a "+" prefix, so 5
            // shows "+5", and both 0 and −3 show unsigned.
            _popUpText.color = value >= 0 ? _increaseColor : _decreaseColor;
            _popUpText.text = value > 0 ? "+" + value : value.ToString();
        }
    }

    public void SetWithoutAnimation(int newValue)
    {
        // A gain still counting up would add its rest on top of the value set here.
        StopAllCoroutines();
        if (newValue == CurrentValue)
            return;
        
        CurrentValue = newValue;
    }

    public void SetWithAnimation(int newValue)
    {
        // An earlier gain still counting up is stopped whatever the new value; it loses nothing,
        // because the new difference is measured from the partly counted CurrentValue.
        StopAllCoroutines();
        if (newValue == CurrentValue)
            return;

        // Decreases always pop up at once, with the deduct sound; only increases are ever counted
        // up.
        if (newValue < CurrentValue)
        {
            app.controller.Sounds.PlaySoundAndForget("UI", "UI-Deduct");
            Popup(newValue - CurrentValue);
        }
        else if (AddCoinsDuration <= 0)
        {
            Popup(newValue - CurrentValue);
        }
        else
        {
            StartCoroutine(AddCoinsAnimation(newValue - CurrentValue, AddCoinsDuration));
        }

        
    }

    IEnumerator AddCoinsAnimation(int count, float duration)
    {
        if (duration <= 0)
        {
            Popup(count);
            yield break;
        }

        PlaySoundResult sound = null;

        if (!string.IsNullOrEmpty(AddSoundGroup))
        {
            sound = app.controller.Sounds.PlaySound(AddSoundGroup, AddSoundName);
        }

        // Per-frame mode when a one-coin step would be no longer than a frame, e.g. 1000 coins
        // over 2 s is 0.002 s per coin.
        if (duration / count <= Time.deltaTime)
        {
            var counter = count;
            while (counter > 0)
            {
                // Share of the total for this frame: 1000 × 0.016 / 2 = 8 coins. A multiple of ten
                // is raised by one, so 10 becomes 11, and the result is capped at what remains.
                var addCount = Mathf.CeilToInt(count * Time.deltaTime / duration);

                if (addCount % 10 == 0)
                {
                    addCount++;
                }

                if (addCount > counter)
                {
                    addCount = counter;
                }
                
                Popup(addCount);
                counter -= addCount;

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // One coin per step in unscaled time: 4 coins over 2 s pop every 0.5 s.
            for (int i = 0; i < count; i++)
            {
                Popup(1);
                yield return new WaitForSecondsRealtime(duration / count);
            }
        }

        // Stops the add sound only when the count-up reaches its end.
        if (sound != null && sound.ActingVariation != null)
        {
            sound.ActingVariation.Stop(false, false);
        }
    }

    public void Popup(int value)
    {
        CurrentValue += value;

        // If the running delta would cancel to zero, the pop-up is hidden at once and shows just
        // this value. For example, +5 followed by −5 leaves "−5" visible rather than 0.
        if (PopUpValue + value == 0)
        {
            _popUpWidget.Hide(0f, null);
        }

        PopUpValue = (PopUpValue + value) == 0 ? value : PopUpValue + value;

        // Killing without completing skips the old sequence's reset to zero, so deltas made while
        // the pop-up is still up keep summing.
        if (_sequence != null)
            _sequence.Kill(false);

        _sequence = DOTween.Sequence();
        // Runs on unscaled time, so the pop-up animates even when Time.timeScale is zero.
        _sequence.SetUpdate(true);

        // Show may return null, in which case the sequence starts with the hold.
        Tweener show = _popUpWidget.Show(FadeTime, null);

        if (show != null)
            _sequence.Append(show);

        _sequence.AppendInterval(ShowTime);
        _sequence.Append(_popUpWidget.Hide(FadeTime, null));
        // A zero-length tween that sets the delta back to 0 once the fade-out finishes.
        _sequence.Append(DOTween.To(() => PopUpValue, v => PopUpValue = v, 0, 0));

        _sequence.Play();
    }
}
