/*
 * Moves a rigidbody player along the camera's facing direction and turns the view with MouseLook.
 * Update rotates the view every frame. FixedUpdate reads the keyboard or on-screen axes, and
 * reading them picks a base target speed. That speed is then scaled by the player and location
 * multipliers and by frame time before it sets the rigidbody velocity. Start caches the rigidbody
 * and initializes MouseLook with the configured swipe settings, so movement depends on it having
 * run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

public class PlayerCharacterController : thelab.mvc.View<App>
{
    public Camera cam;
    private Rigidbody m_RigidBody;
    private Collider m_Collider;

    // Camera rotation
    private float m_YRotation;
    public MouseLook mouseLook = new MouseLook();
    public MovementSettings movementSettings = new MovementSettings();
    public AdvancedSettings advancedSettings = new AdvancedSettings();

    // Direction Speeds
    public float ForwardSpeed      { get { return app.model.Game.Player.Speed; } }
    /// <summary>
    /// Backward and strafe speeds are half the player model's speed, so a Speed of 6 gives 3 for
    /// both.
    /// </summary>
    public float BackwardSpeed     { get { return ForwardSpeed / 2f; } }
    public float StrafeSpeed       { get { return ForwardSpeed / 2f; } }

    public Vector3 Velocity { get { return m_RigidBody.velocity; } }

    // Use this for initialization
    private void Start()
    {
        m_RigidBody = GetComponent<Rigidbody>();
        m_Collider = GetComponent<Collider>();
        mouseLook.Init(transform, cam.transform);
        InitializeMouseLookSwipes();
    }

    private void InitializeMouseLookSwipes()
    {
        // Swipe sensitivity and smoothing are copied from configuration only here, once at Start.
        var swipesSettings = app.model.Data.Configuration.General.GetSwipesSettings();
        mouseLook.Extensions.XDeltaFactor = swipesSettings.XSens;
        mouseLook.Extensions.YDeltaFactor = swipesSettings.YSens;
        mouseLook.Extensions.DeltaSmoothFactor = swipesSettings.SmoothFactor;
    }

    /// <summary>
    /// Reinitializes MouseLook from the body and camera's current transforms, so rotation continues
    /// from the pose they have now.
    /// </summary>
    public void ResetMouseLook()
    {
        mouseLook.Init(transform, cam.transform);
    }

    // Update is called once per frame
    private void Update()
    {
        RotateView();
    }

    private void FixedUpdate()
    {
        // GetInput also sets CurrentTargetSpeed to the forward, backward or strafe speed whenever
        // the input is nonzero.
        Vector2 input = GetInput();

        float speedMultiplier = app.model.Game.Player.speedMultiplier;
        movementSettings.CurrentTargetSpeed *= speedMultiplier;

        var locationSpeedMultiplier = app.model.Game.Scene.Locations.CurrentLocation.PlayerSpeedMultiplier;
        movementSettings.CurrentTargetSpeed *= locationSpeedMultiplier;

        // Worked example: Speed 6 with forward input, a player multiplier of 1, a location
        // multiplier of 1.5 and a step of 0.02 gives 6 * 1 * 1.5 * 0.02 = 0.18.
        movementSettings.CurrentTargetSpeed *= Time.deltaTime;

        // always move along the camera forward as it is the direction that it being aimed at
        if (Mathf.Abs (input.x) > float.Epsilon|| Mathf.Abs (input.y) > float.Epsilon)
        {
            // Uses the full camera forward, so looking up or down also gives the move a vertical
            // component, which is scaled like x and z.
            Vector3 desiredMove = cam.transform.forward * input.y + cam.transform.right * input.x;

            desiredMove.x *= movementSettings.CurrentTargetSpeed;
            desiredMove.z *= movementSettings.CurrentTargetSpeed;
            desiredMove.y *= movementSettings.CurrentTargetSpeed;

            // Velocity is only replaced while the current speed is below the target. Comparing
            // squared values avoids a square root; a target of 0.18 gives a threshold of 0.0324.
            if (m_RigidBody.velocity.sqrMagnitude < (movementSettings.CurrentTargetSpeed * movementSettings.CurrentTargetSpeed))
            {
                m_RigidBody.velocity = desiredMove;
            }
        }
    }

    private Vector2 GetInput()
    {
        Vector2 input = Vector2.zero;
        // MobileControl selects the cross-platform virtual axes instead of Unity's Input axes.
        if (GameView.MobileControl)
        {
            input = new Vector2
            {
                x = CrossPlatformInputManager.GetAxis("Horizontal"),
                y = CrossPlatformInputManager.GetAxis("Vertical")
            };
        }
        else
        {
            input = new Vector2
            {
                x = Input.GetAxis("Horizontal"),
                y = Input.GetAxis("Vertical")
            };
        }

        movementSettings.UpdateDesiredTargetSpeed(input, this);

        return input;
    }

    private void RotateView()
    {
        // A time scale of zero stops view rotation.
        if (Mathf.Abs(Time.timeScale) < float.Epsilon) return;
        mouseLook.LookRotation(transform, cam.transform);
    }

    [Serializable]
    public class MovementSettings
    {
        [HideInInspector] public float CurrentTargetSpeed = 8f;                        // The current target speed
    
        /// <summary>
        /// The checks run in order, and later ones overwrite earlier ones. Forward-right input ends
        /// on ForwardSpeed and back-left on BackwardSpeed. Zero input keeps the previous value.
        /// </summary>
        public void UpdateDesiredTargetSpeed(Vector2 input, PlayerCharacterController controller)
        {
            if (input == Vector2.zero) return;
            if (input.x > 0 || input.x < 0)
            {
                //strafe
                CurrentTargetSpeed = controller.StrafeSpeed;
            }
            if (input.y < 0)
            {
                //backwards
                CurrentTargetSpeed = controller.BackwardSpeed;
            }
            if (input.y > 0)
            {
                //forwards
                CurrentTargetSpeed = controller.ForwardSpeed;
            }
        }
    }

    [Serializable]
    public class AdvancedSettings
    {
        [Tooltip("set it to 0.1 or more if you get stuck in wall")]
        public float shellOffset;

        public float slowDownRate = 20f;

    }
}
