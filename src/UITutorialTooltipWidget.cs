/*
 * Animates a tutorial tooltip made of a background, a dragon figure and a speech bubble. Show
 * plays, in order, the background fade, the dragon sliding up to its resting position and the
 * bubble scaling in. Hide plays the reverse order, moving the dragon DragonMoveLength below rest.
 * One DOTween sequence is kept and killed before each transition, so a new call replaces a running
 * one. The Immediatly variants jump straight to the end state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UITutorialTooltipWidget : thelab.mvc.View<App>
{
    [Header("Widgets")]
    public UIWidget BgWidget;
    public RectTransform DragonWidget;
    public RectTransform BubbleWidget;

    [Header("Text")]
    public Text MainLabel;
    public Text SecondaryLabel;

    [Header("Animation")]
    public float BgFadeTime = 0.5f;

    /// <summary>
    /// Distance the dragon rests below its layout position while hidden.
    /// </summary>
    [Space(10)]
    public float DragonMoveLength = 200f;
    public float DragonMoveTime = 0.5f;
    public Ease DragonMoveInEase = Ease.OutBack;
    public Ease DragonMoveOutEase = Ease.InBack;

    [Space(10)]
    public float BubbleScaleTime = 0.5f;
    public Ease BubbleScaleInEase = Ease.OutBack;
    public Ease BubbleScaleOutEase = Ease.InBack;

    /// <summary>
    /// Resting position captured in Awake. Show returns the dragon here, and Hide offsets from it.
    /// </summary>
    private Vector2 _initialDragonAnchoredPosition;

    private Tweener _bgFadeTweener;
    private Tweener _dragonMoveTweener;
    private Tweener _bubbleScaleTweener;

    private Sequence _visibilitySequence;

    private bool _isShowed;
    public bool IsShowed
    {
        get
        {
            return _isShowed;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Read in Awake, before Start's HideImmediatly moves the dragon down, so this is the
        // laid-out visible spot.
        _initialDragonAnchoredPosition = DragonWidget.anchoredPosition;
    }

    void Start()
    {
        // The tooltip begins hidden, with the dragon lowered and the bubble at zero scale.
        HideImmediatly();
    }

    public void Initialize(string mainTextKey, string secondaryTextKey)
    {
        MainLabel.text = I2.Loc.ScriptLocalization.Get(mainTextKey);
        SecondaryLabel.text = I2.Loc.ScriptLocalization.Get(secondaryTextKey);
    }

    public void Show(string mainTextKey, string secondaryTextKey)
    {
        Initialize(mainTextKey, secondaryTextKey);
        // Killing the previous sequence stops a running Hide from fighting this Show.
        if (_visibilitySequence != null)
        {
            _visibilitySequence.Kill();
        }

        _visibilitySequence = DOTween.Sequence();

        _bgFadeTweener = BgWidget.Show(BgFadeTime, () => {
            app.controller.Sounds.PlaySoundAndForget("Tutorial", "TU-Open");
        });

        // BgWidget.Show can return null. The sequence then starts with the dragon's move.
        if (_bgFadeTweener != null)
            _visibilitySequence.Append(_bgFadeTweener);

         // Tweens anchoredPosition through a getter and setter, from wherever the dragon currently
         // is.
         _dragonMoveTweener = DOTween.To(() =>
            {
                return DragonWidget.anchoredPosition;
            }, (Vector2 p) =>
            {
                DragonWidget.anchoredPosition = p;
            }, _initialDragonAnchoredPosition, DragonMoveTime).SetEase(DragonMoveInEase);
        _dragonMoveTweener.OnComplete(()=> {
            // The voice plays as the dragon arrives, before the bubble scales in.
            app.controller.Sounds.PlaySoundAndForget("TutorialVoice");
        });
        _visibilitySequence.Append(_dragonMoveTweener);

        _bubbleScaleTweener = BubbleWidget.DOScale(Vector3.one, BubbleScaleTime).SetEase(BubbleScaleInEase);
        _visibilitySequence.Append(_bubbleScaleTweener);

        // Unscaled update lets the animation run while the game is paused.
        _visibilitySequence.SetUpdate(true);

        // The flag is set at once, while the animation is still playing.
        _isShowed = true;
    }

    public void ShowImmediatly(string mainTextKey, string secondaryTextKey)
    {
        Initialize(mainTextKey, secondaryTextKey);
        if (_visibilitySequence != null)
        {
            _visibilitySequence.Kill();
        }

        // Zero duration shows the background without animation.
        BgWidget.Show(0, null);
        DragonWidget.anchoredPosition = _initialDragonAnchoredPosition;
        BubbleWidget.localScale = Vector3.one;

        _isShowed = true;
    }

    public void Hide()
    {
        if (_visibilitySequence != null)
            _visibilitySequence.Kill();

        _visibilitySequence = DOTween.Sequence();

        _bubbleScaleTweener = BubbleWidget.DOScale(Vector3.zero, BubbleScaleTime).SetEase(BubbleScaleOutEase);
        _bubbleScaleTweener.OnComplete(()=> {
            app.controller.Sounds.PlaySoundAndForget("Tutorial", "TU-Close");
        });
        _visibilitySequence.Append(_bubbleScaleTweener);

        var toPosition = _initialDragonAnchoredPosition;
        // With the default length of 200, a resting y of 50 becomes -150.
        toPosition.y -= DragonMoveLength;

        _dragonMoveTweener = DOTween.To(() =>
        {
            return DragonWidget.anchoredPosition;
        }, (Vector2 p) =>
        {
            DragonWidget.anchoredPosition = p;
        }, toPosition, DragonMoveTime).SetEase(DragonMoveOutEase);
        
        _visibilitySequence.Append(_dragonMoveTweener);
        _bgFadeTweener = BgWidget.Hide(BgFadeTime, null);
        _visibilitySequence.Append(_bgFadeTweener);

        _visibilitySequence.SetUpdate(true);

        // The flag clears at once, before the hide animation finishes.
        _isShowed = false;
    }

    public void HideImmediatly()
    {
        if (_visibilitySequence != null)
        {
            _visibilitySequence.Kill();
        }

        BgWidget.Hide(0, null);

        var toPosition = _initialDragonAnchoredPosition;
        toPosition.y -= DragonMoveLength;
        DragonWidget.anchoredPosition = toPosition;

        BubbleWidget.localScale = Vector3.zero;
        
        _isShowed = false;
    }
}
