/*
 * Spins a ring of RoulettePanel objects around the vertical axis and brings it to rest on a chosen
 * cell. Initialize reads the roulette configuration, lays the panels evenly on a circle and raises
 * OnCellCreated for each cell. StartRouletteAndForget accelerates toward the maximum speed.
 * StopRotationToObject brakes so the ring covers a computed angle, then snaps it there with a
 * tween and calls back. Update turns the ring by RotateSpeed on unscaled time, applies
 * RotateAcceleration, and gives each panel its relative angle to the viewer direction. It plays a
 * sound as a panel crosses the centre. The acceleration is shared state that coroutines set and
 * later clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using thelab.mvc;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class RouletteEngine : View<App>
{
    [SerializeField] [Header("Panels settings:")] [Tooltip("Префаб панели (на сцене, потом отключится);")]
    private RoulettePanel _panelPrefab;

    /// <summary>
    /// Set from configuration; the visibility tests split it into quarters.
    /// </summary>
    [Tooltip("Количество панелей;")] private int _panelsCount;

    [Tooltip("Скрываем панели, которые сзади?;")] private bool _isBackPanelsHided;

    [Tooltip("Установит радиус по границе род.элемента;")]
    private bool _radiusByBorder;

    [Tooltip("Множитель радиуса (актуально как для ручного, так и для автоопределения);")]
    private float _radiusMultiplier;

    [Tooltip("Задать радиус вручную. Актуально, если _radiusByBorder отключена;")]
    private float _radius;

    [Header("Rotation settings:")] [Tooltip("Минимальная скорость вращения, с которой уже начнётся доворот;")]
    private float _minRotationSpeed;

    [Tooltip("Стартовая скорость вращения (если меньше минимальной, рулетка не запустится);")]
    private float _startSpeed;

    [Tooltip("Максимальная скорость;")]
    private float _maxSpeed;

    [Tooltip("Скорость разгона от Start Speed до Max Speed;")]
    private float _startAccelerationTime;

    /// <summary>
    /// Degrees per second for the final snap in CorrectRotation; fixed at 5 in
    /// InitializeConfigValues.
    /// </summary>
    private float _endCorrectionSpeed;

    [Header("Elements showing / hiding settings:")] [Tooltip("Время скрытия / показа элемента;")]
    private float _animationTime;

    [Tooltip("Относительное положение, при котором происходит скрытие;")]
    private float _relativeHidingValue;

    [Tooltip("Относительное положение, при котором происходит показ;")]
    private float _relativeShowingValue;

    [Header("Scale settings:")] [Tooltip("Изменение скейла при удалении от центра (здесь: scale = 1 - _relativeScalingFactor);")]
    private float _minScalingFactor;

    private float _maxScalingFactor;

    private RectTransform _cachedRectTransform;

    private List<RoulettePanel> _panels;

    /// <summary>
    /// Both events start with an empty handler, so raising them needs no null check.
    /// </summary>
    public event Action<RouletteCell> OnCellShowed = (RouletteCell a) => { };
    public event Action<RouletteCell> OnCellCreated = (RouletteCell a) => { };

    public int PanelsCount
    {
        get { return _panelsCount; }
    }

    public RectTransform RectTransformCached
    {
        get
        {
            if (_cachedRectTransform == null) _cachedRectTransform = GetComponent<RectTransform>();
            return _cachedRectTransform;
        }
    }

    public List<RoulettePanel> Panels
    {
        get { return _panels; }
    }

    private float _rotateSpeed;

    public float RotateSpeed
    {
        get { return _rotateSpeed; }
        set
        {
            // Negative values become zero, so braking with a negative acceleration stops the ring
            // but never reverses it.
            if (value >= 0)
            {
                _rotateSpeed = value;
            }
            else
            {
                _rotateSpeed = 0;
            }
        }
    }

    private float _rotateAcceleration;

    public float RotateAcceleration
    {
        get { return _rotateAcceleration; }
        set { _rotateAcceleration = value; }
    }

    public override void Awake()
    {
        base.Awake();

        _panels = new List<RoulettePanel>();
    }

    private void Start()
    {
        // The ring starts at rest.
        RotateSpeed = 0;
        _isPaused = false;
    }

    public void StartRouletteAndForget()
    {
        // The speed is set first because ChangeSpeedForTime measures the acceleration from the
        // current RotateSpeed.
        RotateSpeed = _startSpeed;

        PreRouletteCallback();

        AccelerateToFull(() => { });
    }

    private void Update()
    {
        if (_isPaused)
        {
            return;
        }

        // A frame longer than one second is skipped whole, so the ring does not jump by a large
        // angle.
        if (Time.unscaledDeltaTime > 1f)
        {
            return;
        }

        transform.Rotate(transform.up, RotateSpeed * Time.unscaledDeltaTime); // Вращение рулетки

        // Acceleration applies only above _minRotationSpeed. A start speed at or below it spins at
        // a fixed rate. When braking brings the speed down to this value, it holds there until
        // CorrectRotation sets it to zero.
        if (RotateSpeed > _minRotationSpeed)
        {
            RotateSpeed += RotateAcceleration * Time.unscaledDeltaTime; // Ускорение / замедление
        }

        foreach (var panel in _panels)
        {
            // The old value is kept so CheckSoundPlaying can see a sign change.
            var oldValue = panel.RelativePos;
            panel.RelativePos = RelativePanelPosition(panel); // Отображение элементов

            CheckSoundPlaying(oldValue, panel.RelativePos);
        }
    }

    public void Initialize()
    {
        // Configuration must be read first, since the panel count, radius and panel settings come
        // from it.
        InitializeConfigValues();

        InstantiatePanels(_panelsCount);

        // Resetting the rotation makes CurrentRotation and the stop angles start from zero.
        transform.rotation = Quaternion.identity;
    }

    #region Initialize

    private void InitializeConfigValues()
    {
        _panelPrefab.RectTransformCached.sizeDelta = app.model.Data.Configuration.Roulette.ElementSize;
        _panelsCount = app.model.Data.Configuration.Roulette.ElementsCount;
        _isBackPanelsHided = true;
        _radiusByBorder = true;
        _radius = 0;
        _radiusMultiplier = app.model.Data.Configuration.Roulette.RouletteRadiusMultiplier;

        _minRotationSpeed = app.model.Data.Configuration.Roulette.MinSpeed;
        _startSpeed = app.model.Data.Configuration.Roulette.StartSpeed;
        _maxSpeed = app.model.Data.Configuration.Roulette.MaxSpeed;
        _startAccelerationTime = app.model.Data.Configuration.Roulette.StartAccelerationTime;

        _animationTime = app.model.Data.Configuration.Roulette.AnimationTime;
        _relativeHidingValue = app.model.Data.Configuration.Roulette.RelativeHidingValue;
        _relativeShowingValue = app.model.Data.Configuration.Roulette.RelativeShowingValue;

        _minScalingFactor = app.model.Data.Configuration.Roulette.MinScaleValue;
        _maxScalingFactor = app.model.Data.Configuration.Roulette.MaxScaleValue;
        
        _endCorrectionSpeed = 5f;
    }
    
    private void InstantiatePanels(int panelsCount)
    {
        float radius = 0;

        // Half the engine's scaled width minus half a scaled panel, so the panels sit inside the
        // border. For example, width 800 at scale 1 and panel width 200 give (400 - 100) times the
        // multiplier.
        if (_radiusByBorder) radius = ((RectTransformCached.sizeDelta.x * RectTransformCached.localScale.x) / 2 -
                                       _panelPrefab.ScaledSize.x / 2) * _radiusMultiplier;
        else radius = _radius * _radiusMultiplier;

        // The first panel is placed toward the viewer direction, at the given radius.
        var direction = RouletteDirection * radius;

        // Earlier panels are destroyed, so Initialize can be called again without duplicates.
        if (_panels.Count > 0)
        {
            foreach (var panel in _panels)
            {
                Destroy(panel.gameObject);
            }

            _panels.Clear();
        }

        for (int i = 0; i < panelsCount; i++)
        {
            var instantiatedPanel = InstantiatePanel(direction, i);

            _panels.Add(instantiatedPanel);

            // PanelIndex equals the panel's position in _panels, which the index-based visibility
            // tests rely on.
            instantiatedPanel.PanelIndex = i;

            OnCellCreated(instantiatedPanel.RouletteCellCached);
            
            // Each next panel is turned by -360/count around the up axis; with 8 panels they are
            // 45° apart.
            direction = Quaternion.AngleAxis(-360f / panelsCount, transform.up) * direction;
        }

        // The scene prefab is hidden only after all clones are made from it.
        _panelPrefab.gameObject.SetActive(false);
    }
    
    private RoulettePanel InstantiatePanel(Vector3 pos, int index)
    {
        RoulettePanel instantiatedPanel = Instantiate(_panelPrefab);
        instantiatedPanel.gameObject.SetActive(true);

        instantiatedPanel.transform.SetParent(transform);
        instantiatedPanel.transform.localPosition = pos;
        // Scale is reset after parenting, since SetParent keeps the world transform and may change
        // the local scale.
        instantiatedPanel.transform.localScale = Vector3.one;

        instantiatedPanel.Initialize(RouletteDirection, _isBackPanelsHided, _animationTime,
                                     _relativeHidingValue,
                                     _relativeShowingValue,
                                     _minScalingFactor,
                                     _maxScalingFactor);

        instantiatedPanel.OnPanelShowed += OnPanelShowedHandler;

        // The relative position is set before InitializeAlpha, so the panel starts with a valid
        // value.
        instantiatedPanel.RelativePos = RelativePanelPosition(instantiatedPanel);

        instantiatedPanel.InitializeAlpha(IsPanelVisibleOnStart(index));

        return instantiatedPanel;
    }

    private void OnPanelShowedHandler(RoulettePanel panel)
    {
        OnCellShowed(panel.RouletteCellCached);
    }

    /// <summary>
    /// Pairs with OnDisable, so panels report shown cells only while the engine is enabled.
    /// </summary>
    private void OnEnable()
    {
        foreach (var panel in _panels)
        {
            panel.OnPanelShowed += OnPanelShowedHandler;
        }
    }

    private void OnDisable()
    {
        foreach (var panel in _panels)
        {
            panel.OnPanelShowed -= OnPanelShowedHandler;
        }
    }

    #endregion

    #region Methods

    private void ChangeSpeedForTime(float neededSpeed, float time, Action callback)
    {
        float beginSpeed = RotateSpeed;
        float endSpeed = neededSpeed;
        // time must be positive. For example, going from 100 to 500 deg/s in 2 s gives an
        // acceleration of 200 deg/s². The coroutine clears the acceleration once time has elapsed,
        // unless a stop has set its braking by then.
        RotateAcceleration = (endSpeed - beginSpeed) / time;

        StartCoroutine(StopAccelerationCoroutine(time, callback));
    }

    public bool IsPanelVisibleOnStart(int index)
    {
        // Indices in the first or last quarter, bounds included. With 8 panels that is 0, 1, 2, 6
        // and 7.
        return ((index <= _panelsCount / 4f) || (index >= _panelsCount / 4f * 3f));
    }

    public bool IsPanelVisibleOnIndexActive(int curIndex, int panelIndex)
    {
        // The circular distance from curIndex - 1 must be under a quarter. This uses the same
        // offset as StopRotationToObject. With 8 panels and curIndex 3, panels 1, 2 and 3 pass
        // (distances 1, 0, 1), while 0 and 4 fail (distance 2).
        return PanelsRange(curIndex - 1, panelIndex, _panelsCount) < _panelsCount / 4f;
    }

    private int PanelsRange(int index1, int index2, int count)
    {
        // This is the shorter way round the ring; for example, an index gap of 7 among 8 gives 1.
        if (Mathf.Abs(index1 - index2) > count / 2)
        {
            return count - Mathf.Abs(index1 - index2);
        }

        return Mathf.Abs(index1 - index2);
    }

    public bool IsPanelInLeftStartSegment(int index)
    {
        // The same last-quarter bound as IsPanelVisibleOnStart.
        return index >= _panelsCount / 4f * 3f;
    }

    /// <summary>
    /// Вычисляет время +  выставляет ускорение к конечному углу.
    /// </summary>
    /// <param name="neededAngle">Необходимый угол</param>
    /// <param name="neededSpeed">Конечная скорость рулетки</param>
    /// <returns>
    /// Время ускорения.
    /// Ускорение на время принтинга устанавливается
    /// в параметры класса.
    /// </returns>
    private float ChangeSpeedToAngle(float neededAngle, float neededSpeed)
    {
        float beginSpeed = RotateSpeed;
        float endSpeed = neededSpeed;

        // The remaining turn is brought into the 0-360 range, so the ring keeps moving forward.
        // For example, target 30 from current 60 gives -30, which becomes 330.
        float angle =
            (neededAngle - CurrentRotation) >= 360 ? (neededAngle - CurrentRotation) % (360) : neededAngle - CurrentRotation;

        angle = angle < 0 ? 360 + angle : angle;

        // Under constant acceleration the angle covered is time times the mean speed, so time = 2
        // * angle / (v0 + v1). For example, 300° from 500 deg/s down to 0 takes 1.2 s at about
        // -416.7 deg/s².
        float time = (2 * angle) / (beginSpeed + endSpeed);

        RotateAcceleration = (endSpeed - beginSpeed) / time;

        return time;
    }

    public void StopRotationToObject(int objIndex, Action callback)
    {
        // The offset objIndex - 1 puts, with 8 panels, objIndex 3 at 90°.
        float angle = (360f / _panelsCount) * (objIndex - 1);
        float time = ChangeSpeedToAngle(angle, 0f);

        // When braking time ends, the panels get their post-spin visibility first, then the ring
        // is snapped exactly onto the angle.
        StartCoroutine(StopAccelerationCoroutine(time, () =>
        {
            PostRouletteCallback(objIndex);
            CorrectRotation(angle, callback);
        }));
    }

    public void AccelerateToFull(Action callback)
    {
        ChangeSpeedForTime(_maxSpeed, _startAccelerationTime, callback);
    }

    private float CurrentRotation
    {
        get
        {
            // Maps eulerAngles.y from 0-360 into [-270, 90): 30 stays 30, while 300 becomes -60.
            return ((transform.rotation.eulerAngles.y + 90) < 180)
                ? transform.rotation.eulerAngles.y
                : transform.rotation.eulerAngles.y - 360;
        }
    }

    private void CorrectRotation(float angle, Action callback)
    {
        // The snap runs at _endCorrectionSpeed degrees per second over the shorter way round, so a
        // 2° gap (359° to 1° too) takes 0.4 s.
        float time = Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle)) / _endCorrectionSpeed;

        // SetUpdate(true) runs the tween on unscaled time, matching Update.
        var tween = transform.DORotate(
                new Vector3(transform.rotation.eulerAngles.x, angle, transform.rotation.eulerAngles.z), time)
            .SetUpdate(true);
        tween.OnComplete(() => callback());

        // Speed is zeroed at once, so Update no longer turns the ring while the tween runs.
        RotateSpeed = 0;
    }

    private void PostRouletteCallback(int endIndex)
    {
        for (int i = 0; i < _panels.Count; i++)
        {
            _panels[i].PostRouletteCallback(IsPanelVisibleOnIndexActive(endIndex, i));
        }
    }

    public void PreRouletteCallback()
    {
        foreach (var panel in _panels)
        {
            panel.PreRouletteCallback();
        }
    }

    #endregion

    #region Coroutine

    private IEnumerator StopAccelerationCoroutine(float time, Action callback)
    {
        // The acceleration is captured when the wait begins, to tell whether something replaced it
        // since.
        float acceleration = RotateAcceleration;
        yield return new WaitForSecondsRealtimeDevice(time);

        // The callback runs before the acceleration is cleared. On a stop, CorrectRotation has
        // already set the speed to zero by then. An acceleration set since (braking that began
        // during the start-up) is left to its own coroutine.
        callback();
        if (RotateAcceleration == acceleration) RotateAcceleration = 0;
    }

    #endregion

    #region Utils

    private Vector3 VectorToObject(RoulettePanel panel)
    {
        return (panel.transform.position - transform.position).normalized;
    }

    private float AngleBetweenCameraAndPanel(RoulettePanel panel)
    {
        // Vector3.Angle is unsigned. The cross product's y sign decides the side, giving a signed
        // angle from the viewer direction.
        float angle = Vector3.Angle(VectorToObject(panel), RouletteDirection);

        if (Vector3.Cross(VectorToObject(panel), RouletteDirection).y >= 0)
        {
            angle = -angle;
        }

        return angle;
    }

    private float RelativePanelPosition(RoulettePanel panel)
    {
        // Dividing by 90 maps ±90° to ±1, clamped to ±2; a panel straight toward the viewer gives
        // 0.
        return Mathf.Clamp(AngleBetweenCameraAndPanel(panel) / 90, -2, 2);
    }

    private void CheckSoundPlaying(float oldValue, float newValue)
    {
        // The sound plays only when a value goes from negative to zero or above; movement the
        // other way is silent.
        if (oldValue < 0 && newValue >= 0)
        {
            app.controller.Sounds.PlaySound("UI", "UI-WheelSpin");
        }
    }

    #endregion

    #region Properties

    private Vector3 RouletteDirection
    {
        // The viewer direction in world space is used both for laying out the panels and for
        // measuring their angles.
        get { return -Vector3.forward; }
    }

    #endregion

    #region Game focus

    private bool _isPaused;

    private void OnApplicationPause( bool pause )
    {
        // Pause and focus changes both write this flag, so whichever event came last decides
        // whether Update runs.
        _isPaused = pause;
    }
    
    private void OnApplicationFocus( bool focus )
    {
        _isPaused = !focus;
    } 

    #endregion
}
