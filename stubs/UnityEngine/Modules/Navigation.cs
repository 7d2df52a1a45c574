// Stand-in for Unity's navigation (NavMeshAgent, NavMeshPath): there is no mesh, so an agent walks straight to its destination at its speed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        private bool _hasPath;
        private Vector3 _destination;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        /// <summary>
        /// Unity can report pathPending as true for some frames after SetDestination, and
        /// pathStatus as partial or invalid. This stub never does either: there is no pending state
        /// and every path is complete.
        /// </summary>
        public bool pathPending { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public float remainingDistance { get { return _hasPath ? Vector3.Distance(transform.position, _destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            NavMeshAgentRunner.Track(this);
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            _hasPath = false;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        // One frame of walking; false once the agent has no path left.
        internal bool Step(float deltaTime)
        {
            if (!_hasPath) return false;
            // The agent moves at full speed from the first frame and stops only on the destination
            // itself. Unity's agent accelerates, turns, and halts within stoppingDistance, which
            // is stored here but never read.
            if (isActiveAndEnabled)
                transform.position = Vector3.MoveTowards(transform.position, _destination, speed * deltaTime);
            if (transform.position == _destination) _hasPath = false;
            return _hasPath;
        }
    }

    // Hidden runner that moves the walking agents each frame (recreated after Engine.Reset()).
    internal class NavMeshAgentRunner : MonoBehaviour
    {
        private static NavMeshAgentRunner _instance;
        private readonly List<NavMeshAgent> _agents = new List<NavMeshAgent>();

        internal static void Track(NavMeshAgent agent)
        {
            if (_instance == null)
            {
                var go = new GameObject("NavMeshAgentRunner");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<NavMeshAgentRunner>();
            }
            if (!_instance._agents.Contains(agent)) _instance._agents.Add(agent);
        }

        private void Update()
        {
            _agents.RemoveAll(a => a == null || !a.Step(Time.deltaTime));
        }
    }
}
