/*
 * Runs the reward roulette. When a rewarded video ends, the wheel spins, each cell that comes into
 * view takes the next entry of a mixed reward sequence, and the wheel slows to stop on a randomly
 * chosen target entry, whose reward is then applied and animated. InnerInitialize builds the
 * sequence and picks the target, so it must run before cells are filled. Initialize resets the UI
 * and the read cursor. Deceleration starts once enough idle scrolls have been counted and the
 * target is seven entries ahead of the cursor.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class RouletteMenuPanel : PanelView
{
    public RouletteEngine Generator;

    [Header("UI-elems")]
    [SerializeField]
    private Image _aimImage;
    [SerializeField]
    private UICoinsWidget _coinsWidget;
    [SerializeField]
    private UIMenuCrystalsIndicator _crystalsWidget;

    [SerializeField]
    private UIElement _startRouletteElement;
    [SerializeField]
    private UIElement _backButton;

    [Header("Animations")]
    [SerializeField]
    private float _coinsAnimDuration;
    [SerializeField]
    private float _crystalsAnimDuration;
    [SerializeField]
    private ParticleSystem _skinUnlockAnimation;
    [SerializeField]
    private ParticleSystem _crystalsAndCoinsAnimation;

    [System.Serializable]
    public struct EffectDuration
    {
        public RewardResource.RewardType Type;
        public float Duration;
    }

    /// <summary>
    /// Wait before each reward type's effect finishes. A type with no entry gets FirstOrDefault's
    /// zero duration.
    /// </summary>
    public EffectDuration[] Durations;

    private List<RouletteCellData> _cellsData;
    /// <summary>
    /// Index of the entry the next filled cell receives. It wraps to zero after the last entry.
    /// </summary>
    private int _nextDataIndex;
    /// <summary>
    /// Index of the entry most recently handed out. Look-ahead is measured from here.
    /// </summary>
    private int _currentDataIndex;
    private RouletteCellData _aim;
    /// <summary>
    /// Target's position in _cellsData. It stays fixed until InnerInitialize runs again.
    /// </summary>
    private int _aimIndex;
    /// <summary>
    /// Counts how many times the cursor has passed the idle marker near the target.
    /// </summary>
    private int _currentIdleScrolls;
    private bool _isStopped;

    /// <summary>
    /// Overwritten from configuration in Initialize.
    /// </summary>
    private int _idleScrollingCount = 1;

    private int _sequenceLength
    {
        get
        {
            return _cellsData.Count;
        }
    }

    public void InnerInitialize()
    {
        _currentIdleScrolls = 0;
        _aimIndex = 0;
        _isStopped = false;

        _cellsData = app.controller.Game.Roulette.CreateMixedSequence();
        // Unity's integer Random.Range excludes the upper bound, so the index is always within the
        // sequence. An empty sequence makes the next line throw.
        _aimIndex = Random.Range(0, _sequenceLength);
        _aim = _cellsData[_aimIndex];
    }

    public override void Initialize()
    {
        _startRouletteElement.Show(false);
        _backButton.Show(false);

        _crystalsAndCoinsAnimation.gameObject.SetActive(false);
        _skinUnlockAnimation.gameObject.SetActive(false);

        _nextDataIndex = 0;
        _currentDataIndex = 0;

        var coins = app.model.Data.Currency.GetCoins();
        _coinsWidget.SetCoinsCount(coins,false);

        _crystalsWidget.UpdateAllCrystalsWithoutAnimation();


        // The aim frame is 120 units wider and taller than a cell so that it surrounds it.
        _aimImage.rectTransform.sizeDelta = app.model.Data.Configuration.Roulette.ElementSize + new Vector2(120, 120);
        _idleScrollingCount = app.model.Data.Configuration.Roulette.IdleScrollsCount;
        Generator.Initialize();
    }

    private void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable, so a disabled panel gets
        // no events.
        Generator.OnCellShowed += Generator_OnCellShowed;
        Generator.OnCellCreated += Generator_OnCellCreated;
        app.model.Platform.Ads.OnRewardedVideoStarted += OnVideoStartedHandler;
        app.model.Platform.Ads.OnRewardedVideoSkipped += OnVideoSkippedHandler;
        app.model.Platform.Ads.OnRewardedVideoEnded += OnVideoShowedHandler;
    }

    private void OnDisable()
    {
        Generator.OnCellShowed -= Generator_OnCellShowed;
        Generator.OnCellCreated -= Generator_OnCellCreated;
        app.model.Platform.Ads.OnRewardedVideoStarted -= OnVideoStartedHandler;
        app.model.Platform.Ads.OnRewardedVideoSkipped -= OnVideoSkippedHandler;
        app.model.Platform.Ads.OnRewardedVideoEnded -= OnVideoShowedHandler;
    }

    private void Generator_OnCellCreated(RouletteCell cell)
    {
        // Cells hidden at start get no data here; Generator_OnCellShowed fills them when they
        // appear.
        if (Generator.IsPanelVisibleOnStart(cell.RoulettePanelCached.PanelIndex))
        {
            if (Generator.IsPanelInLeftStartSegment(cell.RoulettePanelCached.PanelIndex))
            {
                // Left-segment cells take entries from the sequence's tail, so they read as coming
                // just before the first cursor entry. With 20 entries and 10 panels, panel 8 gets
                // entry 20-(10-8)=18.
                cell.Initialize(_cellsData[_sequenceLength - (Generator.PanelsCount - cell.RoulettePanelCached.PanelIndex)]);
            }
            else
            {
                cell.Initialize(GetNextCellData());
            }
        }
    }

    private int AimCellNumber(RouletteCell currentShowedCell)
    {
        var showedCellIndex = _cellsData.IndexOf(currentShowedCell.Data);
        // Mathf.Repeat keeps the forward distance non-negative. With 20 entries, aim 3 and shown
        // entry 18, Repeat(-15, 20) gives 5.
        var indexOffset = (int)Mathf.Repeat(_aimIndex - showedCellIndex, _sequenceLength);
        // Converts to a 1-based wheel cell number. With 12 elements, panel 9 plus offset 5 gives
        // 14 % 12 + 1 = 3.
        return (currentShowedCell.RoulettePanelCached.PanelIndex + indexOffset) % app.model.Data.Configuration.Roulette.ElementsCount + 1;
    }

    private int RangeToAim(int index)
    {
        // Steps forward from index to the target, in 0 to length-1. With aim 3 and index 5 in 20
        // entries, the result is 18.
        return Mathf.RoundToInt(Mathf.Repeat(_aimIndex - index, _sequenceLength));
    }

    private void Generator_OnCellShowed(RouletteCell cell)
    {
        // Each newly shown cell takes the next entry, which advances the cursor.
        cell.Initialize(GetNextCellData());

        // Deceleration starts when the entry seven past the one just handed out is the target.
        if (IdleScrollsCompleted && _aim == GetCellDataWithRange(7))
        {
            StartDeceleration(cell);
        }
    }

    private void StartDeceleration(RouletteCell showedCell)
    {
        // The generator receives a 1-based cell number and calls back when the wheel stops.
        Generator.StopRotationToObject(AimCellNumber(showedCell), OnRouletteEndCallback);
        _isStopped = true;
    }

    private void OnRouletteEndCallback()
    {
        var victoryPanel = app.view.Panels.GetPanel<VictoryResultPanel>();
        // An empty target gives no reward. The back button reappears after 2 real-time seconds.
        if (_aim.IsEmpty)
        {
            StartCoroutine(CallMethod(2f, () => {
                _backButton.Show(false);
                victoryPanel.HideWheelBtn();
            }));
           
            return;
        }
       
        victoryPanel.HideWheelBtn();
        // The reward is applied before analytics and the animation, so it is kept even if the
        // animation is cut short.
        _aim.Data.Apply();
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.roulete_reward.ToString(), AnalyticsModel.Parameters.name.ToString(), _aim.Data.GetIdentifier());
        RewardApplyingAnimation(_aim, () =>{
            
            _backButton.Show(false);
        });
 
    }

    IEnumerator CallMethod(float delay, System.Action method)
    {
        // Real-time waiting ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(delay);

        method.Invoke();
    }

    private RouletteCellData GetNextCellData()
    {
        var result = _cellsData[_nextDataIndex];
        _currentDataIndex = _nextDataIndex;
        // Integer division sets the idle marker. With 20 entries and 12 elements, the marker is at
        // range 17, three entries after the target. Each pass over it counts one idle scroll.
        if (RangeToAim(_nextDataIndex) == _sequenceLength - (app.model.Data.Configuration.Roulette.ElementsCount/4))
        {
            _currentIdleScrolls++;
        }
        if (_nextDataIndex + 1 >= _cellsData.Count)
        {
            _nextDataIndex = 0;
        }
        else
        {
            _nextDataIndex++;
        }


        return result;
    }

    private RouletteCellData GetCellDataWithRange(int range)
    {
        // A negative range is clamped to zero, and the index wraps modulo the sequence length.
        range = range < 0 ? 0 : range;
        var index = (_currentDataIndex + range) % _sequenceLength;
        return _cellsData[index];
    }

    bool IdleScrollsCompleted
    {
        get
        {
            return _currentIdleScrolls >= _idleScrollingCount;
        }
    }

    public void OnStartBtnHandler()
    {
        // If no rewarded ad is ready, the start element hides and no spin begins. The start event
        // is logged in both cases.
        if(app.model.Platform.Ads.AdMob.IsRewardableAdsReady)
        {
            app.controller.Platform.Ads.ShowRewardedAds();
        }
        else
        {
            _startRouletteElement.Hide(false);
        }
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.roulete_start.ToString());
    }

    private void OnVideoSkippedHandler()
    {
        _backButton.Show(false);
    }

    private void OnVideoStartedHandler()
    {
        _startRouletteElement.Hide(false);
        _backButton.Hide(false);
    }

    private void OnVideoShowedHandler()
    {
        // The spin begins only after the video ends. A skipped video just brings back the back
        // button.
        Generator.StartRouletteAndForget();
    }

    public void OnBackBtnHandler()
    {
        var mainHud = app.view.Panels.GetPanel<MainHUDPanel>();
        mainHud.UpdateCrystals();

        var resultsPanel = app.view.Panels.GetPanel<VictoryResultPanel>();
        resultsPanel.UpdateCoinsCount();
        // Both panels switch to fade before showing and hiding, so the switch back to results is a
        // cross-fade.
        resultsPanel.SetFadeAnimation(PanelsView.PanelsAnimation.Show);
        this.SetFadeAnimation(PanelsView.PanelsAnimation.Hide);
        resultsPanel.ScalesAnimation.SetParticlesActive(true);
        resultsPanel.Show(); 
        this.Hide();
    }

    private void RewardApplyingAnimation(RouletteCellData data, System.Action callback)
    {
        // An empty reward returns without invoking callback.
        if (data.IsEmpty)
        {
            return;
        }

        switch (data.Data.Type)
        {
            case RewardResource.RewardType.Coins:

                var cdata = data.Data as CoinsRewardResource;
                // A type that does not match its resource class also returns without invoking
                // callback.
                if (cdata == null)
                {
                    return;
                }
                _crystalsAndCoinsAnimation.gameObject.SetActive(true);
                // After the coins duration, the effect object's state is set, the coins popup
                // appears and callback runs.
                StartCoroutine(SetEffectActive(RewardResource.RewardType.Coins, true, Durations.FirstOrDefault(d=>d.Type == RewardResource.RewardType.Coins).Duration, () => {
                    _coinsWidget.CoinsPopup(cdata.Count);
                    app.controller.Sounds.PlaySound("UI", "UI-Add");
                    callback.Invoke();
                }));
                app.controller.Sounds.PlaySound("UI", "UI-WheelWin");
                break;

            case RewardResource.RewardType.Crystals:

                var crdata = data.Data as CrystalsRewardResource;
                if (crdata == null)
                {
                    return;
                }
                _crystalsAndCoinsAnimation.gameObject.SetActive(true);
                StartCoroutine(SetEffectActive(RewardResource.RewardType.Crystals, false, Durations.FirstOrDefault(d => d.Type == RewardResource.RewardType.Crystals).Duration, () => 
                {
                    callback.Invoke();
                    // For crystals, callback runs before the crystals are added to the widget.
                    _crystalsWidget.AddCrystals(crdata.CrystalType, crdata.Count);
                    app.controller.Sounds.PlaySound("UI", "UI-Add");
                }));
                app.controller.Sounds.PlaySound("UI", "UI-WheelWin");
                break;

            case RewardResource.RewardType.Skin:

                _skinUnlockAnimation.gameObject.SetActive(true);
                StartCoroutine(SetEffectActive(RewardResource.RewardType.Skin, false, Durations.FirstOrDefault(d => d.Type == RewardResource.RewardType.Skin).Duration, callback));
                app.controller.Sounds.PlaySound("UI", "UI-EffectUpgrade");
                break;

            default:
                callback.Invoke();
                break;
        }

        
    }

    /// <summary>
    /// After the real-time delay, the effect object for the given type is set to isActive and
    /// callback runs. Any other type does nothing.
    /// </summary>
    IEnumerator SetEffectActive(RewardResource.RewardType type, bool isActive, float delay, System.Action callback)
    {
        yield return new WaitForSecondsRealtime(delay);

        switch (type)
        {
            case RewardResource.RewardType.Coins:
                _crystalsAndCoinsAnimation.gameObject.SetActive(isActive);
                callback.Invoke();
                break;
            case RewardResource.RewardType.Crystals:
                _crystalsAndCoinsAnimation.gameObject.SetActive(isActive);
                callback.Invoke();
                break;
            case RewardResource.RewardType.Skin:
                _skinUnlockAnimation.gameObject.SetActive(isActive);
                callback.Invoke();
                break;
            default:
                break;
        }

        
    }
}
