/*
 * Ties the player object to game model events. A control freeze disables the first-person
 * controller, and control-mode changes switch between gyro head tracking and mouse-look. The
 * Treasures power-up changes per-layer camera culling until it stops. Initialize places the player
 * at a given transform, resets look state, applies the look sensitivity chosen for the current
 * game mode and sets the culling distances. Subscriptions are added in OnEnable and removed in
 * OnDisable.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(TurnedAroundSphere))]
public class PlayerView : thelab.mvc.View<App>
{
    [SerializeField] private GvrHead _head;
    [SerializeField] private PlayerCharacterController _firstPersonController;
    private TurnedAroundSphere _rotator;
    [SerializeField] private ObjectsPickCollider _questPickCollider;
    [SerializeField] private ObjectsPickCollider _arcadePickCollider;
    public Rigidbody PlayeRigidbody;
    public UnityEngine.Events.UnityEvent OnGyroControlEnabled;
    public UnityEngine.Events.UnityEvent OnGyroControlDisabled;
    public UnityEngine.Events.UnityEvent OnControlDisabled;
    public UnityEngine.Events.UnityEvent OnControlEnabled;

    public float TestAngle;
    public float TestRadius;
    public float TestLength;

    public Transform DragonFlyPoint;
    
    public enum SensitivitySource
    {
        FromConfig,
        Default
    }

    [Header("Sensitivity settings")]
    public Vector2 BasicSensitivity;
    
    [System.Serializable]
    public struct LookSensitivityByMode
    {
        public GameModeModel.Code Mode;
        public SensitivitySource Source;
    }

    /// <summary>
    /// Each entry chooses whether a mode's look sensitivity comes from configuration or from
    /// BasicSensitivity. A mode with no entry gets the default struct, whose Source is FromConfig
    /// because that is the enum's first member.
    /// </summary>
    public LookSensitivityByMode[] SensitivitySources;

    public AudioListener PlayerListener;

    private Transform _cachedTransform;

    public Camera PlayerCamera
    {
        get
        {
            return _firstPersonController.cam;
        }
    }

    public TurnedAroundSphere SphereRotatorCashed
    {
        get
        {
            // Fetched on first use; RequireComponent ensures the component exists.
            if (_rotator == null)
            {
                _rotator = GetComponent<TurnedAroundSphere>();
            }
            return _rotator;
        }
    }

    public ObjectsPickCollider PickCollider
    {
        get
        {
            // Reading this property has a side effect: it activates the chosen collider's object
            // and deactivates the other. Quest mode gets the quest collider and every other mode
            // the arcade one.
            var collider = app.model.Game.CurrentGameMode.code == GameModeModel.Code.Quest ? _questPickCollider : _arcadePickCollider;
            _questPickCollider.gameObject.SetActive(collider == _questPickCollider);
            _arcadePickCollider.gameObject.SetActive(collider == _arcadePickCollider);
            return collider;
        }
    }

    public void OnEnable()
    {
        app.model.Game.Player.OnControlFreezed += DisableControl;
        app.model.Game.Player.OnControlChanged += OnControlChanged;
        app.model.Game.PowerUps.OnPowerUpActivate += OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped += OnPowerUpStopped;
    }

    public void OnDisable()
    {
        app.model.Game.Player.OnControlFreezed -= DisableControl;
        app.model.Game.Player.OnControlChanged -= OnControlChanged;
        app.model.Game.PowerUps.OnPowerUpActivate -= OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped -= OnPowerUpStopped;
    }

    private void OnControlChanged(ControlMode controlMode)
    {
        // Any control change turns the controller back on, undoing an earlier DisableControl.
        _firstPersonController.enabled = true;
        if (controlMode == ControlMode.Gyro)
        {
            OnGyroEnabled();
        }
        else
        {
            OnGyroDisabled();
        }
    }

    public Vector2 LookSensitivity
    {
        get
        {
            return new Vector2(_firstPersonController.mouseLook.XSensitivity, _firstPersonController.mouseLook.YSensitivity);
        }
        set
        {
            _firstPersonController.mouseLook.XSensitivity = value.x;
            _firstPersonController.mouseLook.YSensitivity = value.y;
        }
    }

    private void OnPowerUpStopped(IPowerUp powerUp)
    {
        if (powerUp.Id != PowerUpId.Treasures) return;

        // Stopping the Treasures power-up restores the normal culling distances.
        InitializeCamera();
    }

    private void OnPowerUpActivate(IPowerUp powerUp)
    {
        if (powerUp.Id != PowerUpId.Treasures) return;

        var camera = _firstPersonController.cam;
        // In Quest, items and covers cull at ItemsVisibleDistance and treasures at the power-up
        // radius. In other modes, items and covers use the far clip plane and treasures get 0.
        var itemsDistance = app.model.Game.CurrentGameMode.code == GameModeModel.Code.Quest ? app.model.Game.Player.ItemsVisibleDistance : camera.farClipPlane;
        float newTreasuresEffectRadius = app.model.Game.CurrentGameMode.code == GameModeModel.Code.Quest ? app.model.Game.PowerUps.GetPowerUp<CrystallsShowPowerUp>().Radius : 0f;
        // One entry per Unity layer. Any entry left at 0 means that layer uses the camera's far
        // clip plane. Spherical culling measures distance from the camera position rather than
        // along its view axis.
        float[] distances = new float[32];
        distances[LayerMask.NameToLayer("Items")] = itemsDistance;
        distances[LayerMask.NameToLayer("Treasures")] = newTreasuresEffectRadius;
        distances[LayerMask.NameToLayer("Covers")] = itemsDistance;
        camera.layerCullDistances = distances;
        camera.layerCullSpherical = true;
    }

    public void SetListenerEnabled(bool isEnabled)
    {
        PlayerListener.enabled = isEnabled;
    }

    private void OnGyroEnabled()
    {
        // The head is reset before it is enabled, and mouse-look camera rotation is turned off, so
        // only the gyro turns the camera.
        _head.Reset();
        _firstPersonController.mouseLook.EnableCameraRotation = false;
        _head.enabled = true;
        OnGyroControlEnabled.Invoke();
    }

    private void OnGyroDisabled()
    {
        _firstPersonController.mouseLook.EnableCameraRotation = true;
        _head.enabled = false;
        // MouseLook is reinitialized from the current transforms, so mouse-look continues from the
        // pose the gyro left.
        _firstPersonController.ResetMouseLook();
        OnGyroControlDisabled.Invoke();
    }

    private void EnableControl()
    {
        _firstPersonController.enabled = true;
        _head.enabled = true;
        OnControlEnabled.Invoke();
    }

    private void DisableControl()
    {
        _firstPersonController.enabled = false;
        OnControlDisabled.Invoke();
    }

    public void Initialize(Transform tr)
    {
        // The position, facing and level camera are set before ResetMouseLook, so MouseLook
        // captures the new rotation rather than the old one.
        transform.position = tr.position;
        transform.forward = tr.forward;
        _firstPersonController.cam.transform.localRotation = Quaternion.identity;
        _firstPersonController.ResetMouseLook();
        _head.Reset();
        InitializeSensitivity();
        InitializeCamera();
    }

    private void InitializeSensitivity()
    {
        switch(_sensSourceByCurrentMode)
        {
            case SensitivitySource.Default: LookSensitivity = BasicSensitivity; break;
            case SensitivitySource.FromConfig:
                // FromConfig scales BasicSensitivity componentwise by the mode's configured
                // factor; basic (2,2) with factor (1.5,0.5) gives (3,1).
                LookSensitivity = new Vector2(BasicSensitivity.x * app.model.Data.Configuration.GameModes.LookSensitivity(app.model.Game.CurrentGameMode.code).x,
                                         BasicSensitivity.y * app.model.Data.Configuration.GameModes.LookSensitivity(app.model.Game.CurrentGameMode.code).y);
                break;
        }
    }

    private SensitivitySource _sensSourceByCurrentMode
    {
        get
        {
            // With no current game mode, the Default source is used.
            return app.model.Game.CurrentGameMode == null ? SensitivitySource.Default :
                SensitivitySources.FirstOrDefault(s => s.Mode == app.model.Game.CurrentGameMode.code).Source;
        }
    }

    public void InitializeCamera()
    {
        var camera = _firstPersonController.cam;
        // Outside Quest every distance is 0, so all three layers cull at the far plane. In Quest,
        // items, treasures and covers all cull at ItemsVisibleDistance.
        var itemsDistance = app.model.Game.CurrentGameMode.code == GameModeModel.Code.Quest ? app.model.Game.Player.ItemsVisibleDistance : 0;
        float[] distances = new float[32];
        distances[LayerMask.NameToLayer("Items")] = itemsDistance;
        distances[LayerMask.NameToLayer("Treasures")] = itemsDistance;
        distances[LayerMask.NameToLayer("Covers")] = itemsDistance;
        camera.layerCullDistances = distances;
        camera.layerCullSpherical = true;
    }

    public Transform cachedTransform
    {
        get
        {
            // Caches the rigidbody's transform, which is not necessarily this view's own
            // transform.
            if (_cachedTransform == null)
            {
                _cachedTransform = PlayeRigidbody.transform;
            }
            return _cachedTransform;
        }
    }
}
