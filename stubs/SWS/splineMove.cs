// Stand-in for Simple Waypoint System (SWS.splineMove): moves its object along a path's waypoints, straight from point to point.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5f;
        /// <summary>True: StartMove travels from where the object is to the next waypoint; false: it jumps there first.</summary>
        public bool moveToPath;
        /// <summary>Index, in travel order, of the waypoint being headed for.</summary>
        public int currentPoint;

        private bool _reversed;
        private bool _moving;

        public void Initialize(int startAt = 0)
        {
            currentPoint = startAt;
        }

        public void StartMove()
        {
            if (pathContainer == null || pathContainer.waypoints.Length == 0)
                return;
            if (currentPoint < 0 || currentPoint >= pathContainer.waypoints.Length)
                currentPoint = 0;
            if (!moveToPath)
                transform.position = Point(currentPoint).position;
            _moving = true;
        }

        public void Stop()
        {
            _moving = false;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        /// <summary>Travels the path the other way; while moving it turns back toward the point just passed.</summary>
        public void Reverse()
        {
            _reversed = !_reversed;
            if (_moving && pathContainer != null)
                currentPoint = pathContainer.waypoints.Length - currentPoint;
        }

        public void SetPath(PathManager path, bool startMove)
        {
            Stop();
            pathContainer = path;
            currentPoint = 0;
            if (startMove)
                StartMove();
        }

        private Transform Point(int index)
        {
            var points = pathContainer.waypoints;
            return _reversed ? points[points.Length - 1 - index] : points[index];
        }

        private void Update()
        {
            if (!_moving || pathContainer == null)
                return;
            if (currentPoint < 0 || currentPoint >= pathContainer.waypoints.Length)
            {
                _moving = false;
                return;
            }
            var target = Point(currentPoint).position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (transform.position == target)
            {
                currentPoint++;
                if (currentPoint >= pathContainer.waypoints.Length)
                    _moving = false;
            }
        }
    }
}
