// Stand-in for Unity's physics (colliders, Rigidbody, collisions, Physics.Raycast): bodies hold their values; raycasts are answered from the enabled colliders' shapes.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        [SerializeField] private bool m_IsTrigger;
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // Distance along a ray (unit direction) to where it enters this collider; null if it misses or starts inside.
        internal virtual float? Intersect(Vector3 origin, Vector3 direction) { return null; }

        // Ray against an axis-aligned box (local center, size) in this transform's space.
        internal float? IntersectBox(Vector3 origin, Vector3 direction, Vector3 center, Vector3 size)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 scale = transform.lossyScale;
            Vector3 o = inv * (origin - transform.position);
            Vector3 d = inv * direction;
            float[] lo = { o.x / scale.x - center.x, o.y / scale.y - center.y, o.z / scale.z - center.z };
            float[] ld = { d.x / scale.x, d.y / scale.y, d.z / scale.z };
            float[] half = { size.x / 2f, size.y / 2f, size.z / 2f };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (ld[i] == 0f)
                {
                    if (lo[i] < -half[i] || lo[i] > half[i]) return null;
                    continue;
                }
                float t1 = (-half[i] - lo[i]) / ld[i], t2 = (half[i] - lo[i]) / ld[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            return tMin <= tMax && tMin >= 0f ? tMin : (float?)null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override float? Intersect(Vector3 origin, Vector3 direction) { return IntersectBox(origin, direction, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override float? Intersect(Vector3 origin, Vector3 direction)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            Vector3 oc = origin - transform.TransformPoint(center);
            float b = Vector3.Dot(oc, direction);
            float disc = b * b - (Vector3.Dot(oc, oc) - r * r);
            if (disc < 0f) return null;
            float t = -b - Mathf.Sqrt(disc);
            return t >= 0f ? t : (float?)null;
        }
    }

    // No mesh data here: the placeholder mesh is a unit cube.
    public class MeshCollider : Collider
    {
        [SerializeField] private bool m_Convex;
        public bool convex { get { return m_Convex; } set { m_Convex = value; } }

        internal override float? Intersect(Vector3 origin, Vector3 direction) { return IntersectBox(origin, direction, Vector3.zero, Vector3.one); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        // Stand-in only, each fixed step: a body that is not kinematic moves by its velocity (slowed by drag; no gravity),
        // its frozen position axes kept.
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            // The move ignores every collider, so bodies pass through one another and through
            // static geometry, where Unity's solver would stop them at contact.
            foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic && b.gameObject.activeInHierarchy))
            {
                Vector3 v = body.velocity * Mathf.Clamp01(1f - body.drag * dt);
                body.velocity = v;
                var c = body.constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
                body.transform.position += v * dt;
            }
        }
    }

    /// <summary>
    /// Only the other object is kept here. Unity's Collision also carries contact points, impulse
    /// and relative velocity.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; private set; }

        internal Collision(GameObject other) { gameObject = other; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; private set; }

        internal Collision2D(GameObject other) { gameObject = other; }
    }

    /// <summary>
    /// There is no surface normal here, unlike Unity's RaycastHit.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Nearest enabled collider on an active object in layerMask that the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float? t = c.Intersect(origin, dir);
                if (t.HasValue && t.Value <= maxDistance && (!found || t.Value < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * t.Value, distance = t.Value };
                    found = true;
                }
            }
            return found;
        }
    }
}
