// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): they hold their values and record (and log) what was asked to play.
using System.Collections.Generic;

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
        /// <summary>Stand-in only: one play asked for.</summary>
        public struct Play
        {
            public AudioClip Clip;
            public float StartTime;
        }

        /// <summary>Stand-in only: every play asked for, with the time (Time.time) it starts.</summary>
        public List<Play> Plays = new List<Play>();

        public AudioClip clip { get; set; }

        /// <summary>True from the last play's start until its clip's length has passed.</summary>
        public bool isPlaying
        {
            get
            {
                if (Plays.Count == 0) return false;
                var last = Plays[Plays.Count - 1];
                return Time.time >= last.StartTime && Time.time < last.StartTime + (last.Clip != null ? last.Clip.length : 0f);
            }
        }

        public void PlayDelayed(float delay)
        {
            Plays.Add(new Play { Clip = clip, StartTime = Time.time + delay });
            Debug.Log("AudioSource " + name + ": " + (clip != null ? clip.name : "no clip") + " plays in " + delay.ToString("0.0") + " s");
        }
    }

    public class AudioListener : Behaviour { }
}
