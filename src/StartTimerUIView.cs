/*
 * Plays a countdown overlay. ShowTimer plays a timer sound, cancels any countdown already running
 * and starts a coroutine. The coroutine shows the element and calls onStart one frame later. Then,
 * for each second from the given count down to 1, it sets the text and restarts a scale pulse from
 * the initial scale. After the last second it hides the element and calls onComplete. Tweens and
 * waits use unscaled time, so the countdown keeps running while the game is paused.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class StartTimerUIView : View<App>
{
    public RectTransform ScalableRect;
    public Text TimerText;

    public float ScaleAmount;

    public Ease ScaleEase;

    private Coroutine _animationCoroutine;

    private Vector3 _initialScale;

    private DoozyUI.UIElement _cachedUIElement;

    public override void Awake()
    {
        base.Awake();
        // Stored once, so every pulse restarts from the scale set in the scene rather than from a
        // half-grown one.
        _initialScale = ScalableRect.localScale;
    }

    public void ShowTimer(int seconds, System.Action onStart, System.Action onComplete)
    {
        app.controller.Sounds.PlaySoundAndForget("Game","GA-Timer");
        
        if (_animationCoroutine != null)
        {
            // A cancelled countdown never reaches its own Hide or onComplete.
            StopCoroutine(_animationCoroutine);
        }

        _animationCoroutine = StartCoroutine(TextAnimationCoroutine(seconds, onStart, onComplete));
    }

    private IEnumerator TextAnimationCoroutine(int seconds, System.Action onStart, System.Action onComplete)
    {
        Tweener scaleTweener = null;

        Show();

        yield return new WaitForEndOfFrame();

        if (onStart != null)
        {
            onStart();
        }

        scaleTweener = ScalableRect.DOScale(_initialScale*ScaleAmount, .2f);
        scaleTweener.SetUpdate(true);
        
        // With seconds = 3 the text shows 3, 2, 1 for one realtime second each, so the count takes
        // about 3 s. A value of 0 or less goes straight to Hide.
        for (int i = seconds; i > 0; i--)
        {
            TimerText.text = i.ToString();
            ScalableRect.localScale = _initialScale;

            // Kills the previous pulse after the snap back to the initial scale, so the old tween
            // can't keep scaling the rect.
            if (scaleTweener != null)
            {
                scaleTweener.Kill();
            }
            
            scaleTweener = ScalableRect.DOScale(_initialScale*ScaleAmount, 1f);
            scaleTweener.SetEase(ScaleEase);
            scaleTweener.SetUpdate(true);

            yield return new WaitForSecondsRealtime(1f);
        }

        Hide();

        if (onComplete != null)
        {
            onComplete();
        }
    }
    
    void Show()
    {
        cachedUIElement.Show();
    }

    void Hide()
    {
        cachedUIElement.Hide();
    }

    private DoozyUI.UIElement cachedUIElement
    {
        get
        {
            if (_cachedUIElement == null)
            {
                _cachedUIElement = gameObject.AddMissingComponent<DoozyUI.UIElement>();
            }

            return _cachedUIElement;
        }
    }
}
