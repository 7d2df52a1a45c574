// Stand-in for UnityEngine.Time: the clock advanced by Engine.Step (a fixed unscaled step per frame).
namespace UnityEngine
{
    public static class Time
    {
        internal static double _time, _unscaledTime, _fixedTime;
        internal static float _deltaTime, _unscaledDeltaTime;
        internal static bool _inFixedStep;

        public static float time => (float)(_inFixedStep ? _fixedTime : _time);
        public static float deltaTime => _inFixedStep ? fixedDeltaTime : _deltaTime;
        public static float unscaledTime => (float)_unscaledTime;
        public static float unscaledDeltaTime => _unscaledDeltaTime;
        /// <summary>
        /// This advances with the stepped frames, as unscaledTime does, instead of reading a real
        /// clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaledTime;
        public static float fixedTime => (float)_fixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            _time = _unscaledTime = _fixedTime = 0;
            _deltaTime = _unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance(float frame)
        {
            frameCount++;
            _unscaledDeltaTime = frame;
            _deltaTime = frame * timeScale;
            _unscaledTime += frame;
            _time += _deltaTime;
        }
    }
}
