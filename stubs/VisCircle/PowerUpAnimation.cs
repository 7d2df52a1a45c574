// Stand-in for VisCircle power-up pickups (VisCircle.PowerUpAnimation): a pickup's spin; only holds its rotation speeds.
using UnityEngine;

namespace VisCircle
{
    public class PowerUpAnimation : MonoBehaviour
    {
        public Vector3 rotationSpeedsInDegreePerSecond;
    }
}
