// Stand-in for the Unity engine: Application, SystemLanguage, SystemInfo and Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Some values are fixed here where Unity reads them from the build or the device: version,
    /// product name, isPlaying always true, and a 1080 by 1920 screen. OpenURL only records and
    /// prints the link. The enum holds only some of Unity's languages.
    /// </summary>
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }

    public static class Application
    {
        public static string version => "1.0.0";

        public static string productName => "Nonogram";

        public static bool isPlaying => true;

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>The device's language; tests set it.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static List<string> OpenedUrls { get; } = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;

        public static string operatingSystem => Environment.OSVersion.VersionString;
    }

    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;
    }
}
