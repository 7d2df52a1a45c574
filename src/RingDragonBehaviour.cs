/*
 * Ring area: the dragon enters along the reversed area path. It then repeatedly flies on the nav
 * agent to the ring's next point and hands off to a separate fly mover that carries it through the
 * ring. Entry saves the navigation speed and smoothing so exit can restore them after the
 * ring-specific values. Two trigger colliders are on only while inside, and ring passes fire
 * random animator triggers.
 */
using System.Collections;
using System.Linq;
using ObreMex.SuperInvoke;
using SWS;
using UnityEngine;

public class RingDragonBehaviour : AbstractDragonAreaBehaviour {

    [Header("Speed")]
    [Tooltip("Скорость перемещения по траектории")]
    public float PathSpeed;

    [Tooltip("Скорость перемещения через кольцо")]
    public float RingFlySpeed;

    [Header("Side switch")]
    [Tooltip("Максимальное расстояние до точки с индексом 0, при котором идет пролет через кольцо")]
    public float MaxDistanceToSwitch = 2;
    
    [Tooltip("Максимальный угол от дракона до кольца, при котором возможено начало пролета через кольцо")]
    public float MaxAngleToSwitch = 360;
    
    [Tooltip("Время в с, которое должно пройти после начала предыдущего пролета через кольцо")]
    public float MinSwitchTime = 10;

    [Header("Smooth")]
    [Tooltip("Сглаживание движения")]
    public float MovementSmooth;
    
    [Tooltip("Сглаживание поворота")]
    public float RotationSmooth;
    
    private CaveNavMeshAgent _caveNavMove;
    
    private CaveRingElementView _ringArea;

    /// <summary>
    /// Captured at entry so ExitAreaSequence can restore the navigation settings changed for the
    /// ring.
    /// </summary>
    private float _initialNavSpeed;
    private float _initialMovementSmooth;
    private float _initialRotationSmooth;
    private Collider _dragonTriggerCollider;

    public void Start() {
        _caveNavMove = app.view.Cave.CaveNavAgent;
        _ringArea = area as CaveRingElementView;
        _dragonTriggerCollider = GetComponent<Collider>();
    }

    public override void Reset() {
        area.PathMover.Reverse();
        area.ResetPath();
        _ringArea.RotationTriggerCollider.enabled = false;
        // Puts the fly mover back on the left path, as the exit sequence also does.
        _ringArea.FlyMover.pathContainer = _ringArea.LeftPath;
    }

    protected override ISuperInvokeSequence StartAreaSequence() {
        
        _initialNavSpeed = DragonNavigation.NavSpeed;
        _initialMovementSmooth = DragonNavigation.MovementSmooth;
        _initialRotationSmooth = DragonNavigation.RotationSmooth;
        
        DragonNavigation.NavSpeed = RingFlySpeed;
        area.PathMover.speed = PathSpeed;
        _ringArea.FlyMover.speed = PathSpeed;
        
        var sequence = SuperInvoke.CreateSequence();

        sequence.AddMethod(() => { _ringArea.RotationTriggerCollider.enabled = true; });
        sequence.AddMethod(() => { _dragonTriggerCollider.enabled = true; });
        sequence.AddMethod(() => { DragonNavigation.Target = area.PathMover.transform; });
        sequence.AddMethod(() => { area.PathMover.Reverse(); });
        
        sequence.AddDelay(AreaPath.GetDuration(PathSpeed));
        return sequence;
    }

    protected override ISuperInvokeSequence ExitAreaSequence() {

        var sequence = SuperInvoke.CreateSequence();
        var exitPoint = area.PathMover.pathContainer.waypoints.LastOrDefault();

        sequence.AddMethod(() => { DragonNavigation.MoveToPoint(exitPoint); });
        sequence.AddDelay(1);
        // The remaining travel time is measured when the sequence is built, from the agent's state
        // at that moment.
        sequence.AddDelay(DragonNavigation.GetTimeToDestination(exitPoint.position));
        // Smoothing is restored before the path back, while nav speed is restored only at the very
        // end.
        sequence.AddMethod(() => { SetSmooth(_initialMovementSmooth, _initialRotationSmooth); });
        sequence.AddMethod(() => { DragonNavigation.Target = area.PathMover.transform; });
        sequence.AddMethod(() => { area.PathMover.Reverse(); });
        sequence.AddMethod(() => { _ringArea.RotationTriggerCollider.enabled = false; });
        sequence.AddMethod(() => { _dragonTriggerCollider.enabled = false; });
        
        sequence.AddDelay(AreaPath.GetDuration(PathSpeed));
        
        sequence.AddMethod(() => { DragonNavigation.WarpNavAgent(); });
        sequence.AddMethod(ExitPath);

        sequence.AddMethod(() => { _ringArea.FlyMover.pathContainer = _ringArea.LeftPath; });
        
        sequence.AddMethod(() => { DragonNavigation.NavSpeed = _initialNavSpeed; });
        
        return sequence;
    }

    protected override IEnumerator AreaCoroutine() {
        while (true) {
            // Yielding the enumerator runs SwitchPath as a nested coroutine and resumes after it
            // completes.
            yield return SwitchPath();
            // The wait counts from the hand-off to the fly mover.
            yield return new WaitForSeconds(MinSwitchTime);
            // Then waits until the dragon is within MaxDistanceToSwitch of the current point and
            // faces the ring center within MaxAngleToSwitch. Vector3.Angle never exceeds 180, so
            // the default of 360 never blocks.
            while (Vector3.Distance(Dragon.cachedTransform.position, _ringArea.CurrentPoint.position) > MaxDistanceToSwitch 
                   || Vector3.Angle(Dragon.cachedTransform.forward, _ringArea.CenterPoint.position - Dragon.cachedTransform.position) > MaxAngleToSwitch) {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    
    private IEnumerator SwitchPath() {
        DragonNavigation.MoveToPoint(_ringArea.NextPoint);
            
        // The fly mover is set up only once the nav agent reports it has stopped at NextPoint.
        while (_caveNavMove.IsMoving) {
            yield return null;
        }

        SetupFlyMover();

        _ringArea.SwitchPath();
    }
    
    private void SetupFlyMover() {
        DragonNavigation.Target = _ringArea.FlyMover.transform;
        _ringArea.FlyMover.Initialize(0);
        _ringArea.FlyMover.currentPoint = 0;
        _ringArea.FlyMover.Stop();
        // Snapping the mover to the dragon's pose keeps the eased follow from jumping when the
        // target changes.
        _ringArea.FlyMover.transform.position = Dragon.cachedTransform.position;
        _ringArea.FlyMover.transform.rotation = Dragon.cachedTransform.rotation;
        SetSmooth(MovementSmooth, RotationSmooth);
    }
    
    private void SetSmooth(float movement, float rotation) {
        DragonNavigation.MovementSmooth = movement;
        DragonNavigation.RotationSmooth = rotation;
    }

    private void OnTriggerEnter(Collider other) {
        // Only counts while the nav agent is moving; integer Random.Range(1, 3) yields 1 or 2, so
        // the trigger is Ring1 or Ring2.
        if (other.gameObject.tag != "Ring" || !DragonNavigation.IsNavMoving) {
            return;
        }

        Dragon.DragonAnimator.SetTrigger("Ring" + Random.Range(1, 3));
    }
}
