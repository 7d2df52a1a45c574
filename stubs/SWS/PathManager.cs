// Stand-in for Simple Waypoint System (SWS.PathManager): a path given by its waypoints.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];

        /// <summary>Seconds to travel the straight segments between the waypoints at the given speed.</summary>
        public float GetDuration(float speed)
        {
            float length = 0f;
            for (int i = 1; i < waypoints.Length; i++)
                length += Vector3.Distance(waypoints[i - 1].position, waypoints[i].position);
            return length / speed;
        }
    }
}
