// Stand-in for Unity's Camera (perspective pinhole projection over the transform and Screen), Canvas, CanvasGroup and WWW.
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool layerCullSpherical { get; set; }

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        private static float Aspect { get { return (float)Screen.width / Screen.height; } }

        // Half extents of the view at distance 1.
        private Vector2 HalfExtents
        {
            get
            {
                float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                return new Vector2(h * Aspect, h);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents;
            return new Vector3(0.5f + local.x / local.z / half.x * 0.5f, 0.5f + local.y / local.z / half.y * 0.5f, local.z);
        }

        private Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents;
            var local = new Vector3((position.x - 0.5f) * 2f * half.x * position.z, (position.y - 0.5f) * 2f * half.y * position.z, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 point = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            // The ray starts at the camera's position, whereas Unity starts it on the near clip
            // plane.
            return new Ray(transform.position, point - transform.position);
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        /// <summary>
        /// Only stored in this stub; in Unity a false value also makes the Selectables under the
        /// group non-interactable.
        /// </summary>
        public bool interactable { get; set; } = true;
    }

    // Loads local files at once; other addresses give no bytes.
    public class WWW
    {
        public bool isDone { get { return true; } }
        public byte[] bytes { get; private set; }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }
    }
}
