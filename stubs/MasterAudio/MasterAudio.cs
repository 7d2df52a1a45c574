// Stand-in for Master Audio (DarkTonic.MasterAudio.MasterAudio): records what plays, at what volume, and the mute/volume state
// (volume and mute changes are also logged).
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        /// <summary>Stand-in only: one entry per sound played.</summary>
        public class PlayedSound
        {
            public string SoundType;
            public string VariationName;
            public float VolumePercentage;
            public Transform SourceTrans;
            public bool Muted;
            public SoundGroupVariation Variation;
        }

        /// <summary>Stand-in only: every sound played, in order.</summary>
        public static readonly List<PlayedSound> Played = new List<PlayedSound>();

        /// <summary>Stand-in only: the groups muted now.</summary>
        public static readonly HashSet<string> MutedGroups = new HashSet<string>();

        public static bool IsEverythingMuted { get; private set; }

        private static float _masterVolume = 1f, _playlistVolume = 1f;

        /// <summary>Each change is written to the log, so a player of the host sees it.</summary>
        public static float MasterVolumeLevel
        {
            get { return _masterVolume; }
            // The value is only stored and logged here, while in Master Audio this level also
            // changes how loud the sounds play.
            set { _masterVolume = value; Debug.Log("MasterAudio: master volume " + value); }
        }

        public static float PlaylistMasterVolume
        {
            get { return _playlistVolume; }
            set { _playlistVolume = value; Debug.Log("MasterAudio: playlist volume " + value); }
        }

        public static void MuteEverything() { IsEverythingMuted = true; Debug.Log("MasterAudio: everything muted"); }

        public static void UnmuteEverything() { IsEverythingMuted = false; Debug.Log("MasterAudio: everything unmuted"); }

        public static void MuteGroup(string groupName, bool notify = true)
        {
            if (MutedGroups.Add(groupName)) Debug.Log("MasterAudio: group " + groupName + " muted");
        }

        public static void UnmuteGroup(string groupName, bool notify = true)
        {
            if (MutedGroups.Remove(groupName)) Debug.Log("MasterAudio: group " + groupName + " unmuted");
        }

        public static PlaySoundResult PlaySound(string soundType, float volumePercentage = 1f, string variationName = null)
        {
            return Play(soundType, volumePercentage, variationName, null);
        }

        public static void PlaySoundAndForget(string soundType, float volumePercentage = 1f, string variationName = null)
        {
            Play(soundType, volumePercentage, variationName, null);
        }

        public static void PlaySound3DFollowTransformAndForget(string soundType, Transform sourceTrans, float volumePercentage = 1f, string variationName = null)
        {
            Play(soundType, volumePercentage, variationName, sourceTrans);
        }

        /// <summary>Stops every playing sound that follows the given transform.</summary>
        public static void StopAllSoundsOfTransform(Transform sourceTrans)
        {
            foreach (var sound in Played)
            {
                if (sound.SourceTrans == sourceTrans)
                    sound.Variation.Stop();
            }
        }

        private static PlaySoundResult Play(string soundType, float volumePercentage, string variationName, Transform sourceTrans)
        {
            // No audio plays in this stub, unlike Master Audio: each call is only recorded, and
            // the variation reports playing until Stop is called rather than until a clip ends.
            var variation = new SoundGroupVariation(soundType);
            Played.Add(new PlayedSound {
                SoundType = soundType,
                VariationName = variationName,
                VolumePercentage = volumePercentage,
                SourceTrans = sourceTrans,
                Muted = IsEverythingMuted || MutedGroups.Contains(soundType),
                Variation = variation
            });
            return new PlaySoundResult { ActingVariation = variation };
        }
    }
}
