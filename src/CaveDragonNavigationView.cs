/*
 * Moves the dragon by easing its transform each frame toward a Target transform, plus an optional
 * vertical offset. The area behaviours swap the target between the cave nav agent, path movers and
 * fixed points. It also wraps the nav agent and builds the short fly-up and landing animator
 * sequences, returned unstarted for callers to embed.
 */
using ObreMex.SuperInvoke;
using UnityEngine;

public class CaveDragonNavigationView : thelab.mvc.View<App> {

    public CaveDragonView Dragon;

    [Header("Interpolation")]
    public float MovementSmooth = 1.0f;
    public float RotationSmooth = 1.0f;

    public Transform Target;
    

    public float TestDelay = 0.7f;
    public float FlyingHeight = 1.0f;
    
    private Vector3 _offset;
    private Transform _cachedTransform;

    private void Start() {
        // Until something else is assigned, the dragon follows its parent transform.
        Target = cachedTransform.parent;
    }

    private void Update() {
        if (Target == null) return;
        
        // Exponential easing: each frame covers MovementSmooth * deltaTime of the remaining gap.
        // For example, smooth 1 at 60 fps closes about 1.7% per frame, and because Lerp clamps t
        // at 1, large values snap.
        cachedTransform.position = Vector3.Lerp(cachedTransform.position, Target.position + _offset, MovementSmooth * Time.deltaTime);
        cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Target.rotation, RotationSmooth * Time.deltaTime);
    }

    private CaveNavMeshAgent CaveNavAgent {
        get { return app.view.Cave.CaveNavAgent; }
    }

    public void SetNavAgentAsTarget() {
        // The agent is warped to the dragon first, so it starts from where the dragon already is
        // instead of pulling it back.
        WarpNavAgent();
        Target = CaveNavAgent.cachedTransform;
    }

    public void MoveToPoint(Transform point) {
        SetNavAgentAsTarget();
        CaveNavAgent.MoveToPoint(point);
    }

    public void MoveToArea(int id) {
        SetNavAgentAsTarget();
        CaveNavAgent.MoveToArea(id);
    }

    public void WarpNavAgent() {
        CaveNavAgent.Warp(cachedTransform);
    }

    public float GetTimeToDestination(Vector3 position) {
        return CaveNavAgent.GetRemainingTime(position);
    }

    public float NavSpeed {
        get { return CaveNavAgent.Speed; }
        set { CaveNavAgent.Speed = value; }
    }

    public bool IsNavMoving {
        get { return CaveNavAgent.IsMoving; }
    }

    public void SetOffset(float offset) {
        _offset = new Vector3(0, offset, 0);
    }

    public ISuperInvokeSequence FlyUpSequence() {
        var sequence = SuperInvoke.CreateSequence();
        sequence.AddMethod(() => { Dragon.DragonAnimator.SetBool("Flying", true); });
        sequence.AddDelay(.5f); //задержда для начала полета
        return sequence;
    }
    
    public ISuperInvokeSequence LandSequence() {
        var sequence = SuperInvoke.CreateSequence();
        sequence.AddMethod(() => { Dragon.DragonAnimator.SetBool("Flying", false); });
        sequence.AddDelay(1f); //задержда для приземления
        return sequence;
    }

    private Transform cachedTransform {
        get {
            if (_cachedTransform == null) {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }
}
