// Stand-in for Master Audio (DarkTonic.MasterAudio.PlaySoundResult): what a play call started.
namespace DarkTonic.MasterAudio
{
    public class PlaySoundResult
    {
        public SoundGroupVariation ActingVariation { get; set; }
    }
}
