// Stand-in for UnityEngine.Application, SystemLanguage, Screen, SystemInfo and QualitySettings: the player's settings, held as values.
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Belarusian,
        English,
        Russian,
        Ukrainian,
        Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The device language: the machine's (LANG); a host or test may set it (stand-in only).</summary>
        public static SystemLanguage systemLanguage { get; set; } = LanguageOf(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

        private static SystemLanguage LanguageOf(string iso)
        {
            switch (iso)
            {
                case "be": return SystemLanguage.Belarusian;
                case "en": return SystemLanguage.English;
                case "ru": return SystemLanguage.Russian;
                case "uk": return SystemLanguage.Ukrainian;
                default: return SystemLanguage.Unknown;
            }
        }

        /// <summary>Stand-in only: the last URL given to OpenURL (null before any).</summary>
        public static string LastOpenedURL { get; private set; }

        /// <summary>A folder "PersistentData" beside the PlayerPrefs file, created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Ends the frame loop.</summary>
        public static void Quit() { Engine.RequestQuit(); }

        /// <summary>Nothing opens: the URL is logged and kept in LastOpenedURL.</summary>
        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>Nothing is drawn, so nothing is captured.</summary>
        public static void CaptureScreenshot(string filename, int superSize = 0) { }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    /// <summary>Screen size in pixels and sleep setting; settable by a host or test.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 320f;
        public static int sleepTimeout { get; set; } = -2;
    }

    /// <summary>The device's description; settable by a host or test.</summary>
    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Stand-in Device";
        public static string deviceName { get; set; } = "Stand-in";
        public static string operatingSystem { get; set; } = System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static bool supportsGyroscope { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
