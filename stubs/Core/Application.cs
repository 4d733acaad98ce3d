// Stand-in for Unity's Application and Screen, used to run the game's scripts off the engine.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { English, Spanish }

    public static class Application
    {
        static string path;

        // Host may set it (the folder is created); until then a folder under the system's temp.
        public static string persistentDataPath
        {
            get
            {
                if (path == null)
                {
                    path = Path.Combine(Path.GetTempPath(), "StandInPersistentData");
                    Directory.CreateDirectory(path);
                }
                return path;
            }
            set
            {
                Directory.CreateDirectory(value);
                path = value;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("es", StringComparison.Ordinal) ? SystemLanguage.Spanish : SystemLanguage.English;
            }
        }
    }

    // A phone in portrait; the host may set the size.
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
