// Stand-in for UnityEngine.Random: a seedable pseudo-random source with Unity's range rules.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        /// <summary>Restarts the sequence; the same seed gives the same numbers.</summary>
        public static void InitState(int seed) { _rng = new System.Random(seed); }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value { get { return _rng.Next(16777217) / 16777216f; } }

        /// <summary>Float range: both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>Int range: max excluded; min when both are equal; (max, min] when min is greater.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return min + (int)(_rng.NextInt64((long)max - min));
            return max + 1 + (int)(_rng.NextInt64((long)min - max));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    if (v.sqrMagnitude > 1E-06f) return v.normalized;
                }
            }
        }

        /// <summary>A uniformly distributed rotation.</summary>
        public static Quaternion rotation
        {
            get
            {
                float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
    }
}
