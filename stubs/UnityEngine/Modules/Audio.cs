// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): they hold their values and record what was asked to play.
namespace UnityEngine
{
    // m_Length is [SerializeField] so Resources' JSON can give a clip its length.
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;

        public float length { get { return m_Length; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void PlayDelayed(float delay)
        {
            isPlaying = true;
        }
    }

    public class AudioListener : Behaviour { }
}
