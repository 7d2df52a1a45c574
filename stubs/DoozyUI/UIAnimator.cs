// Stand-in for DoozyUI's UIAnimator: UI sounds (recorded, not played) and move directions.
namespace DoozyUI
{
    public static class UIAnimator
    {
        public enum MoveDetails
        {
            MiddleLeft,
            MiddleRight
        }

        // Stand-in only: the last UI sound played, for a host or test to read.
        public static string LastPlayedSound { get; private set; }

        public static void PlaySound(string soundName, bool soundOn)
        {
            if (soundOn) LastPlayedSound = soundName;
        }
    }
}
