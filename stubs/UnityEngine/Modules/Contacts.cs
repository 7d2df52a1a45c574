// Stand-in only (no Unity counterpart): the contact and mouse messages Unity's physics and input send to scripts,
// with BoxCollider2D and Rigidbody2D. After each fixed step, enabled colliders on active objects whose world boxes
// overlap (3D with 3D, 2D with 2D) start a contact, and stop it when they no longer do: OnTriggerEnter/Exit(Collider)
// when either is a trigger, else OnCollisionEnter/Exit(Collision), and the 2D forms; as in Unity, only where one of the
// two has a Rigidbody (Rigidbody2D) on its object or a parent. MouseDown sends OnMouseDown to the collider under a
// screen point, as a press of the mouse or a touch does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Rigidbody2D : Component { }

    public static class Contacts
    {
        static readonly HashSet<(Component, Component)> _touching = new HashSet<(Component, Component)>();

        internal static void Step()
        {
            var colliders = Object.FindObjectsOfType<Component>()
                .Where(c => c is Collider col && col.enabled || c is Collider2D c2 && c2.enabled).ToList();
            _touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Component a = colliders[i], b = colliders[j];
                    bool is2D = a is Collider2D;
                    if (is2D != b is Collider2D || a.gameObject == b.gameObject || !HasBody(a) && !HasBody(b)) continue;
                    bool overlap = Overlap(Box(a), Box(b), is2D);
                    if (overlap == _touching.Contains((a, b))) continue;
                    if (overlap) _touching.Add((a, b)); else _touching.Remove((a, b));
                    bool trigger = IsTrigger(a) || IsTrigger(b);
                    string message = "On" + (trigger ? "Trigger" : "Collision") + (overlap ? "Enter" : "Exit") + (is2D ? "2D" : "");
                    Send(a, message, trigger ? (object)b : is2D ? (object)new Collision2D(b.gameObject) : new Collision(b.gameObject));
                    Send(b, message, trigger ? (object)a : is2D ? (object)new Collision2D(a.gameObject) : new Collision(a.gameObject));
                }
        }

        /// <summary>Stand-in only: a press at a screen point; the collider the main camera sees there gets OnMouseDown.</summary>
        public static bool MouseDown(Vector2 screenPoint)
        {
            RaycastHit hit;
            if (Camera.main == null || !Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit)) return false;
            Send(hit.collider, "OnMouseDown", null);
            return true;
        }

        static void Send(Component target, string message, object argument)
        {
            foreach (var mb in target.GetComponents<MonoBehaviour>())
                if (mb._awoken) Engine.CallMessage(mb, message, argument);
        }

        static bool HasBody(Component c) => c is Collider2D ? c.GetComponentInParent<Rigidbody2D>() != null : c.GetComponentInParent<Rigidbody>() != null;

        static bool IsTrigger(Component c) => c is Collider col ? col.isTrigger : ((Collider2D)c).isTrigger;

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, bool is2D)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
                && (is2D || a.min.z <= b.max.z && b.min.z <= a.max.z);
        }

        // The collider's world axis-aligned box.
        static (Vector3, Vector3) Box(Component c)
        {
            var t = c.transform;
            Vector3 center = Vector3.zero, size = Vector3.one;
            switch (c)
            {
                case BoxCollider box: center = box.center; size = box.size; break;
                case SphereCollider sphere:
                    Vector3 s = t.lossyScale;
                    float r = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                    Vector3 p = t.TransformPoint(sphere.center);
                    return (p - Vector3.one * r, p + Vector3.one * r);
                case BoxCollider2D box2D: center = box2D.offset; size = new Vector3(box2D.size.x, box2D.size.y, 0f); break;
            }
            Vector3 min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                var corner = t.TransformPoint(center + Vector3.Scale(size / 2f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1)));
                min = Vector3.Min(min, corner);
                max = Vector3.Max(max, corner);
            }
            return (min, max);
        }
    }
}
