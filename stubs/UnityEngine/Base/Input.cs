// Stand-in for UnityEngine.Input and KeyCode: keys and axes that a host or test sets (stand-in-only SetKey, SetAxis).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        G,
        L,
        S,
        T,
        W,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> _downFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> _upFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        /// <summary>
        /// Stand-in only: presses or releases a key. The press or release shows in GetKeyDown/GetKeyUp
        /// during the next frame (the next Engine.Step); GetKey follows at once.
        /// </summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && _held.Add(key)) _downFrame[key] = Time.frameCount + 1;
            else if (!pressed && _held.Remove(key)) _upFrame[key] = Time.frameCount + 1;
        }

        /// <summary>Stand-in only: sets a named axis ("Horizontal", "Vertical"), -1..1; unset axes read 0.</summary>
        public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }

        internal static void Reset()
        {
            _held.Clear(); _downFrame.Clear(); _upFrame.Clear(); _axes.Clear();
        }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return _downFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            return _upFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return _axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }
}
