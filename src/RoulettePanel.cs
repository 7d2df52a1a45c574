/*
 * Drives one panel of a roulette-style carousel. A caller sets RelativePos, which rescales the
 * panel and recomputes its canvas sorting order, and between PreRouletteCallback and
 * PostRouletteCallback it also fades the panel out or in. Initialize must run before RelativePos
 * is set, because the scaling and fade thresholds come from the values it stores. Show and Hide
 * share one DOTween alpha tween, and IsShowed changes when a fade starts rather than when it ends.
 * OnPanelShowed and OnPanelHided fire only for fades triggered by position, and Update turns the
 * panel against the roulette direction every frame.
 */
using UnityEngine;
using System;
using DG.Tweening;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(RouletteCell))]
[RequireComponent(typeof(CanvasGroup))]
public class RoulettePanel : MonoBehaviour
{
    private RectTransform _cachedRectTransform;
    private CanvasGroup _cachedCanvasGroup;
    private Canvas _cachedCanvas;
    private RouletteCell _cachedRouletteCell;
    /// <summary>
    /// Sorting order at relative position 0; panels further from the centre draw below it.
    /// </summary>
    [SerializeField]
    private int _maxSortingLayer;
    private Vector3 _rouletteDirection;
    private bool _hidedWhenBack;
    private float _animationTime;
    private float _relativeHidingValue;
    private float _relativeShowingValue;
    private float _minScalingFactor;
    private float _maxScalingFactor;
    /// <summary>
    /// True between PreRouletteCallback and PostRouletteCallback, and position-driven fading
    /// happens only in that window.
    /// </summary>
    private bool _isWorking;
    /// <summary>
    /// Both events start with an empty handler, so raising them needs no null check.
    /// </summary>
    public event Action<RoulettePanel> OnPanelShowed = a => { };
    public event Action<RoulettePanel> OnPanelHided = a => { };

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

    public CanvasGroup CanvasGroupCached
    {
        get
        {
            if (_cachedCanvasGroup == null)
            {
                _cachedCanvasGroup = GetComponent<CanvasGroup>();
            }

            return _cachedCanvasGroup;
        }
    }

    public Canvas CanvasCached
    {
        get
        {
            if (_cachedCanvas == null)
            {
                _cachedCanvas = GetComponent<Canvas>();
            }

            return _cachedCanvas;
        }
    }

    /// <summary>
    /// Unlike the lazy getters above, this is filled only in Awake, so reading it before Awake
    /// gives null.
    /// </summary>
    public RouletteCell RouletteCellCached
    {
        get { return _cachedRouletteCell; }
    }

    private void CacheRouletteCell()
    {
        _cachedRouletteCell = GetComponent<RouletteCell>();
    }

    public bool IsShowed
    {
        get { return _isShowed; }
        private set { _isShowed = value; }
    }

    public Vector2 OriginSize
    {
        get { return new Vector2(RectTransformCached.sizeDelta.x, RectTransformCached.sizeDelta.y); }
    }

    public Vector2 ScaledSize
    {
        get { return new Vector2(OriginSize.x * RectTransformCached.localScale.x, OriginSize.y*RectTransformCached.localScale.y); }
    }

    public float RelativePos
    {
        get { return _relativePos; }
        // Alpha is handled first, then scale and sorting order, all from the incoming value; the
        // stored _relativePos is read by none of these steps.
        set
        {
            if (_isWorking)
            {
                SetCanvasAlpha(value);
            }
            SetElementScale(value);
            SetDrawingOrder(value);

            _relativePos = value;
        }
    }

    public int PanelIndex
    {
        get;
        set;
    }

    public void Initialize(Vector3 rouletteDirection ,
                           bool    hidedWhenBack     , 
                           float   animationTime     , 
                           float   relativeHidingValue, 
                           float   relativeShowingValue,
                           float   relativeScalingFactor,
                           float   maxScalingFactor)
    {
        _rouletteDirection    = rouletteDirection;
        _hidedWhenBack       = hidedWhenBack;
        _animationTime        = animationTime;
        _relativeHidingValue  = relativeHidingValue;
        _relativeShowingValue = relativeShowingValue;
        _minScalingFactor   = relativeScalingFactor;
        _maxScalingFactor = maxScalingFactor;
    }

    public void InitializeAlpha(bool isShowing)
    {
        if (!isShowing)
        {
            HideInstantly();
        }
        else
        {
            ShowInstantly();
        }
    }

    void Awake()
    {
        CacheRouletteCell();
    }

    void Update()
    {
        // Overwrites the panel's rotation every frame, so any rotation applied from elsewhere is
        // lost by the next Update.
        RectTransformCached.forward = -_rouletteDirection;
    }

    private void SetCanvasAlpha(float relativePos)
    {
        if (!_hidedWhenBack)
        {
            return;
        }
        // Hides on the positive side once the position reaches _relativeHidingValue, and shows on
        // the negative side once it is at or above _relativeShowingValue. The IsShowed checks stop
        // repeat fades while the position keeps moving. Example: with thresholds 0.5 and -0.5,
        // position 0.6 hides a shown panel, -0.4 shows it again, and -0.6 changes nothing.
        if (relativePos > 0f && relativePos >= _relativeHidingValue && IsShowed)
        {
            Hide(() => { }, withEvent:true);
            return;
        }
        
        if (relativePos < 0f && relativePos >= _relativeShowingValue && !IsShowed)
        {
            Show(() => { }, withEvent:true);
        }
    }

    private void SetDrawingOrder(float relativePos)
    {
        // The order drops by one for each full tenth of distance from the centre. Example: max 20
        // and position -0.35 give 20 - 3 = 17; panels at equal distance on either side get the
        // same order.
        CanvasCached.sortingOrder = _maxSortingLayer - (int) (Mathf.Abs(relativePos)*10);
    }

    private void Hide(Action callback, bool withEvent = true)
    {
        if (_alphaTween != null)
        {
            // Complete jumps the running fade to its end value and runs its callback, so the new
            // tween starts from a settled alpha.
            _alphaTween.Complete();
        }

        // Set before the fade runs, so SetCanvasAlpha won't start a second Hide while this one is
        // in progress.
        IsShowed = false;
        if (withEvent)
        {
            OnPanelHided(this);
        }

        _alphaTween = DOTween.To(() => CanvasGroupCached.alpha, (a) => CanvasGroupCached.alpha = a, 0f, _animationTime);
        // Independent update makes the fade ignore Time.timeScale.
        _alphaTween.SetUpdate(true);

        _alphaTween.OnComplete(() =>
        {
            callback();
        });
    }

    private void HideInstantly()
    {
        // Sets alpha directly, with no tween and no events.
        CanvasGroupCached.alpha = 0f;
        IsShowed = false;
    }

    private void ShowInstantly()
    {
        CanvasGroupCached.alpha = 1f;
        IsShowed = true;
    }

    private void SetElementScale(float relPosition)
    {
        // Interpolates from max scale at the centre to min scale at distance 1 or more. Example:
        // min 0.6 and max 1 give 1 at 0, 0.8 at ±0.5 and 0.6 at ±1.5; z stays 1.
        var factor = _minScalingFactor + (_maxScalingFactor - _minScalingFactor) *
                     Mathf.Clamp(1 - Mathf.Abs(relPosition), 0, 1);

        RectTransformCached.localScale = new Vector3(factor, factor, 1f);
    }

    private void Show(Action callback, bool withEvent = true)
    {
        if (_alphaTween != null)
        {
            _alphaTween.Complete();
        }

        IsShowed = true;
        if (withEvent)
        {
            OnPanelShowed(this);
        }
        _alphaTween = DOTween.To(() => CanvasGroupCached.alpha, (a) => CanvasGroupCached.alpha = a, 1f, _animationTime);
        _alphaTween.SetUpdate(true);
        _alphaTween.OnComplete(() =>
        {
            callback();
        });
    }

    private float _relativePos;
    private Tween _alphaTween;
    private bool _isShowed;

    public void PostRouletteCallback(bool isVisible)
    {
        // Closes the working window first, then fades to the requested state without raising
        // events.
        _isWorking = false;
        if (!isVisible)
        {
            Hide(() => { }, withEvent:false);
        }
        else
        {
            Show(() => { }, withEvent:false);
        }
    }

    public void PreRouletteCallback()
    {
        // Opens the window in which RelativePos changes may fade the panel.
        _isWorking = true;
    }
}
