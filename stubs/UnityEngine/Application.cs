// Stand-in for Unity's Application, Screen, SystemInfo and PlayerPrefs. The data folder is set by the host
// (EngineLoop.DataFolder, default ./save); PlayerPrefs live in a file there so that they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// The frame rate given is ignored in this stub, unlike Unity, which caps rendering to it.
        /// </summary>
        public static int targetFrameRate { set { } }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineLoop.DataFolder);
                return Path.GetFullPath(EngineLoop.DataFolder);
            }
        }

        /// <summary>
        /// Always English in this stub, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;

        public static string version { get { return "1.0"; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static bool isPlaying { get { return true; } }

        /// <summary>The URLs the game asked to open (nothing is opened here).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes and density here, unlike Unity, which reports the actual screen.
        /// </summary>
        public static int width { get; } = 1080;

        public static int height { get; } = 1920;

        public static float dpi { get; } = 326f;

        public static int sleepTimeout { set { } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> s_Values;
        private static string s_File;

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return s_Values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each set writes the file at once, whereas Unity keeps changes in memory until Save
            // or quit.
            Save();
        }

        public static void Save() { File.WriteAllText(s_File ?? Path.Combine(Application.persistentDataPath, "playerprefs.json"), JsonSerializer.Serialize(Values)); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value); }

        internal static void Forget() { s_Values = null; }
    }
}
