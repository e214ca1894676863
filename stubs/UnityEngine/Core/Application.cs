// Stand-in for UnityEngine.Application, Screen and SystemInfo (Unity engine): values the host sets.
// OpenURL, Quit and CaptureScreenshot are recorded in StandIn, not performed.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Application
    {
        internal static readonly string defaultDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static bool isPlaying { get; internal set; } = true;
        public static string persistentDataPath { get; internal set; } = defaultDataPath;
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; internal set; } = "1.0";
        public static string identifier { get; internal set; } = "com.example.game";

        public static void OpenURL(string url)
        {
            StandIn.OpenedURLs.Add(url);
        }

        public static void Quit()
        {
            StandIn.QuitRequests++;
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            StandIn.Screenshots.Add(filename);
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class SystemInfo
    {
        public static bool supportsAccelerometer { get; internal set; }
        public static int systemMemorySize { get; internal set; } = 4096;
    }
}
