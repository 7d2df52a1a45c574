// Stand-in for Unity Standard Assets (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager): named virtual axes that on-screen controls set and the game reads.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, VirtualAxis> _axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            private float _value;

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public string name { get; private set; }

            public float GetValue
            {
                get { return _value; }
            }

            public void Update(float value)
            {
                _value = value;
            }
        }

        public static bool AxisExists(string name)
        {
            return _axes.ContainsKey(name);
        }

        /// <summary>A later axis of the same name replaces the earlier one.</summary>
        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            _axes[axis.name] = axis;
        }

        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return _axes.TryGetValue(name, out axis) ? axis : null;
        }

        /// <summary>An axis nobody registered reads 0.</summary>
        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return _axes.TryGetValue(name, out axis) ? axis.GetValue : 0f;
        }
    }
}
