// Stand-in for Unity's ParticleSystem and ParticleSystemRenderer: they hold their settings and play state; nothing is simulated.
namespace UnityEngine
{
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant) : this() { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // Like Unity's modules: a handle that reads and writes the system it came from.
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) { _system = system; }

            public MinMaxCurve rate { get { return _system._rate; } set { _system._rate = value; } }
        }

        private MinMaxCurve _rate = 10f;

        /// <summary>
        /// playOnAwake is only stored. isPlaying stays false until Play is called, whereas Unity
        /// starts such a system by itself when it awakes.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; } = true;
        public float startDelay { get; set; }
        public float duration { get; set; } = 5f;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public ParticleSystemScalingMode scalingMode { get; set; }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
            time = 0f;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        // Advances the system's clock and leaves it paused, as Unity does.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            time = (restart ? 0f : time) + t;
            isPlaying = false;
            if (withChildren) ForChildren(p => p.Simulate(t, false, restart));
        }

        /// <summary>
        /// Emit does nothing here, while Unity spawns count particles at once.
        /// </summary>
        public void Emit(int count) { }

        private void ForChildren(System.Action<ParticleSystem> action)
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>())
                if (p != this) action(p);
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float cameraVelocityScale { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
    }
}
