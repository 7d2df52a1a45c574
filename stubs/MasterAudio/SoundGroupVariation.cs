// Stand-in for Master Audio (DarkTonic.MasterAudio.SoundGroupVariation): one playing sound of a group; holds whether it still plays.
namespace DarkTonic.MasterAudio
{
    public class SoundGroupVariation
    {
        public SoundGroupVariation(string soundGroupName)
        {
            SoundGroupName = soundGroupName;
            IsPlaying = true;
        }

        public string SoundGroupName { get; private set; }

        public bool IsPlaying { get; private set; }

        public void Stop(bool skipEndEvents = false, bool skipLinkedGroups = false)
        {
            IsPlaying = false;
        }
    }
}
