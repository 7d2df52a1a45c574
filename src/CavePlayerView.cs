/*
 * Sets up the first-person player in the cave. Awake places it at the saved exit or at the portal
 * spawn and applies swipe sensitivities from configuration, and Start freezes control. While
 * enabled it listens to the player model. A control-mode change turns the controller on and
 * switches between gyro head tracking and mouse-look rotation, while a freeze turns both off. Each
 * switch raises a UnityEvent that scene objects can hook.
 */
using thelab.mvc;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.FirstPerson;

public class CavePlayerView : View<App>
{
    public Camera PlayerCamera
    {
        get { return _firstPersonController.PlayerCamera; }
    }

    [SerializeField]
    private GvrHead _head;

    [SerializeField]
    private FirstPersonController _firstPersonController;

    public TurnTheGameOn.NPCChat.SmoothFollow PlayerFollowSystem;

    [Header("Spawn")]
    public Transform PortalSpawnPoint;
    public UnityEvent OnGyroControlEnabled;
    public UnityEvent OnGyroControlDisabled;
    public UnityEvent OnControlDisabled;

    Transform _cachedTransform;

    public override void Awake()
    {
        base.Awake();

        CaveDataModel caveData = app.model.Data.Cave;

        Vector3 exitPosition = caveData.GetExitPosition();
        Vector3 exitRotation = caveData.GetExitRotation();

        // The portal spawn is used when the exit was by portal or when no exit position is stored;
        // a zero position counts as none.
        if (caveData.GetExitByPortal() || exitPosition == Vector3.zero)
        {
            cachedTransform.position = PortalSpawnPoint.position;
            cachedTransform.rotation = PortalSpawnPoint.rotation;
        }
        else
        {
            cachedTransform.position = exitPosition;
            // The stored rotation is applied as Euler angles.
            cachedTransform.eulerAngles = exitRotation;
        }

        // The sensitivities come from the general configuration's swipe settings and feed the
        // mouse-look extension factors.
        InitializeMouseLookSwipes();
    }

    private void Start()
    {
        // Control starts frozen, and a later control-mode change turns the controller back on.
        app.controller.Game.Player.FreezeControl();
    }

    void InitializeMouseLookSwipes()
    {
        var gameSwipes = app.model.Data.Configuration.General.GetSwipesSettings();
        _firstPersonController.m_MouseLook.Extensions.XDeltaFactor = gameSwipes.XSens;
        _firstPersonController.m_MouseLook.Extensions.YDeltaFactor = gameSwipes.YSens;
        _firstPersonController.m_MouseLook.Extensions.DeltaSmoothFactor = gameSwipes.SmoothFactor;
    }

    private void OnEnable()
    {
        // The handlers are removed in OnDisable, so a disabled player ignores control changes and
        // freezes.
        app.model.Game.Player.OnControlChanged += OnControlChanged;
        app.model.Game.Player.OnControlFreezed += DisableControl;
    }

    private void OnDisable()
    {
        app.model.Game.Player.OnControlChanged -= OnControlChanged;
        app.model.Game.Player.OnControlFreezed -= DisableControl;
    }

    private void OnControlChanged(ControlMode controlMode)
    {
        // The controller is turned on for both modes, which undoes an earlier freeze.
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

    public void OnGyroEnabled()
    {
        // The head is reset before it is enabled, and mouse-look rotation is switched off so that
        // only the gyro head turns the view.
        _head.Reset();
        _firstPersonController.m_MouseLook.EnableCameraRotation = false;
        _head.enabled = true;

        OnGyroControlEnabled.Invoke();
    }

    public void OnGyroDisabled()
    {
        _firstPersonController.m_MouseLook.EnableCameraRotation = true;
        _head.enabled = false;
        // Mouse look is reset after its rotation is re-enabled and the head is turned off.
        _firstPersonController.ResetMouseLook();

        OnGyroControlDisabled.Invoke();
    }

    void EnableControl()
    {
        _firstPersonController.enabled = true;
        _head.enabled = true;
    }

    void DisableControl()
    {
        // A freeze turns off both movement and head tracking whatever the current mode is.
        _firstPersonController.enabled = false;
        _head.enabled = false;

        OnControlDisabled.Invoke();
    }

    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }

            return _cachedTransform;
        }
    }
}
