/*
 * Drives a NavMeshAgent toward a point or toward a cave area's start point, and tracks arrival in
 * IsMoving through a coroutine. It estimates travel time as the length of a calculated path
 * divided by the agent speed. It can also warp the agent to a transform. The agent and the
 * transform are looked up on first use and cached.
 */
using System.Collections;
using thelab.mvc;
using UnityEngine;

public class CaveNavMeshAgent : View<App>
{
    Transform _destination;
    NavMeshAgent _cachedNavMeshAgent;
    Transform _cachedTransform;

    public bool IsMoving { get; private set; }

    public float Speed
    {
        get { return cachedNavMeshAgent.speed; }
        set { cachedNavMeshAgent.speed = value; }
    }

    public void MoveToArea(int id)
    {
        MoveToArea((CaveElement)id);
    }

    public void MoveToArea(CaveElement element)
    {
        // Uses the area's AreaStartPoint, so a food area resolves to its upgrade-specific point.
        MoveToPoint(app.view.Cave.Elements.GetElementById(element).AreaStartPoint);
    }

    public float GetRemainingTime(Vector3 position)
    {
        // Example: a 12-unit path at speed 3 gives 4 seconds. The distance runs from the current
        // position to the given position, not to the agent's destination.
        return CalculatePathLength(position) / cachedNavMeshAgent.speed;
    }

    public void MoveToPoint(Transform point)
    {
        IsMoving = true;
        _destination = point;
        cachedNavMeshAgent.SetDestination(_destination.position);
        // Stopping earlier coroutines keeps a single arrival check running, so an old check cannot
        // clear IsMoving for a new destination.
        StopAllCoroutines();
        StartCoroutine(MovingCoroutine());
    }

    IEnumerator MovingCoroutine()
    {
        // The waits give the agent time to start its path calculation before pathPending and
        // remainingDistance are read.
        yield return new WaitForEndOfFrame(); // for navmeshagent start calculation.
        while (cachedNavMeshAgent.pathPending)
        {
            yield return null;
        }

        yield return new WaitForEndOfFrame();
        float remain = cachedNavMeshAgent.remainingDistance;
        // Movement counts as finished only when the distance is finite, is within
        // stoppingDistance, and the path is complete; remainingDistance reads Infinity while it is
        // still unknown.
        while (remain == Mathf.Infinity
            || remain - cachedNavMeshAgent.stoppingDistance > Mathf.Epsilon
            || cachedNavMeshAgent.pathStatus != NavMeshPathStatus.PathComplete)
        {
            remain = cachedNavMeshAgent.remainingDistance;
            yield return null;
        }

        IsMoving = false;
    }

    public void Warp(Transform warpPoint)
    {
        cachedNavMeshAgent.Warp(warpPoint.position);
        cachedTransform.rotation = warpPoint.rotation;
    }

    float CalculatePathLength(Vector3 targetPosition)
    {
        NavMeshPath path = new NavMeshPath();
        // When the agent is disabled the path stays empty, and the result becomes the straight
        // distance from the current position to the target.
        if (cachedNavMeshAgent.enabled)
        {
            cachedNavMeshAgent.CalculatePath(targetPosition, path);
        }

        // The corners are framed by the current position and the target. Example: corners A and B
        // give [position, A, B, target], which is three segments added up below.
        Vector3[] allWayPoints = new Vector3[path.corners.Length + 2];
        allWayPoints[0] = transform.position;
        allWayPoints[allWayPoints.Length - 1] = targetPosition;

        for (int i = 0; i < path.corners.Length; i++)
        {
            allWayPoints[i + 1] = path.corners[i];
        }

        float pathLength = 0;
        for (int i = 0; i < allWayPoints.Length - 1; i++)
        {
            pathLength += Vector3.Distance(allWayPoints[i], allWayPoints[i + 1]);
        }

        return pathLength;
    }

    NavMeshAgent cachedNavMeshAgent
    {
        get
        {
            if (_cachedNavMeshAgent == null)
            {
                _cachedNavMeshAgent = GetComponent<NavMeshAgent>();
            }

            return _cachedNavMeshAgent;
        }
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
