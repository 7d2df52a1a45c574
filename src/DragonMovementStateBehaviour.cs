/*
 * While its state runs, measures how far DragonRoot moved horizontally and turned about Y since
 * the last frame. It normalises and smooths both values and writes them to the animator floats
 * SpeedProperty and RotationProperty. OnStateEnter must run first to set the transform and the
 * baselines.
 */
using UnityEngine;
using DG.Tweening;

public class DragonMovementStateBehaviour : StateMachineBehaviour
{
    [Header("Speed")]
    public string SpeedProperty;

    [Header("Rotation")]
    public string RotationProperty;
    
    private Transform _movementTransform;
    private Vector3 _previousPosition;
    private float _previousRotation;
    public float MaxSpeedDelta = 1f;
    public float SpeedSmooth = 1f;
    public float MaxRotationDelta = 1f;
    public float RotationSmooth = 1f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var dragon = animator.GetComponent<CaveDragonView>();
        _movementTransform = dragon.DragonRoot;
        // Resets the baselines so the first update does not count movement or turning made while the
        // state was inactive.
        _previousPosition = _movementTransform.position;
        _previousRotation = _movementTransform.eulerAngles.y;
    }
    
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var delta = _movementTransform.position - _previousPosition;
        _previousPosition = _movementTransform.position;

        // Only movement across the ground plane counts, so rising or sinking adds no speed.
        var speed = Vector3.ProjectOnPlane(delta, Vector3.up).magnitude;
        // Lerp clamps its factor to 0..1, so the result is the distance divided by MaxSpeedDelta,
        // capped at 1; with MaxSpeedDelta 1, a step of 0.25 gives 0.25.
        speed = Mathf.Lerp(0f, 1f, Mathf.Abs(speed) / MaxSpeedDelta) * Mathf.Sign(speed);
        // Moves the stored value a fraction SpeedSmooth times deltaTime toward the target; a
        // fraction of 1 or more jumps straight to it.
        speed = Mathf.Lerp(animator.GetFloat(SpeedProperty), speed, SpeedSmooth * Time.deltaTime);
        animator.SetFloat(SpeedProperty, speed);

        var rotDelta = _movementTransform.eulerAngles.y - _previousRotation;
        _previousRotation = _movementTransform.eulerAngles.y;

        // Wraps across 0/360, so a turn from 350 to 10 degrees reads as +20 rather than -340.
        if (rotDelta > 180)
            rotDelta -= 360;
        if (rotDelta < -180)
            rotDelta += 360;

        // Gives a signed value in -1..1; with MaxRotationDelta 1, a turn of -0.5 degrees gives
        // -0.5 and a turn of 5 degrees gives 1.
        rotDelta = Mathf.Lerp(0f, 1f, Mathf.Abs(rotDelta) / MaxRotationDelta) * Mathf.Sign(rotDelta);
        var rot = Mathf.Lerp(animator.GetFloat(RotationProperty), rotDelta, RotationSmooth * Time.deltaTime);
        animator.SetFloat(RotationProperty, rot);
    }
}
