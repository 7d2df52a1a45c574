// Stand-in for Master Audio (DarkTonic.MasterAudio.SoundGroupAttribute): marks a string field as a sound group name.
using System;

namespace DarkTonic.MasterAudio
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SoundGroupAttribute : Attribute
    {
    }
}
