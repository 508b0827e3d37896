// Stand-in for the Unity engine's services (Time, Input, Screen, Debug, PlayerPrefs, Application,
// WaitForSeconds, TextAsset, attributes), written from what src/ calls. Player sets what a device would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    /// <summary>Pointer button 0 and keys as Player feeds them; an up or down holds for one frame.</summary>
    public static class Input
    {
        internal static bool held, released;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 is read here, and other buttons always give false, unlike Unity, which
        /// also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public struct Resolution
    {
        public int width, height;
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; }
        public static Resolution[] resolutions { get; internal set; }
        public static Resolution currentResolution { get; internal set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Player.SetScreen(width, height, resolutions);
            fullScreen = fullscreen;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Log writes to standard output here, so messages mix with the printed screens. Unity
        /// writes to its own log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Values live in memory until Save writes them to a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;
        static Dictionary<string, string> Values => values ??= Prefs.Load<string>("PlayerPrefs.json");

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        /// <summary>
        /// Here values reach the file only through Save, whereas Unity also saves PlayerPrefs when
        /// the application quits.
        /// </summary>
        public static void Save() => Prefs.Store("PlayerPrefs.json", Values);
    }

    internal static class Prefs
    {
        internal static Dictionary<string, T> Load<T>(string file)
        {
            var path = Path.Combine(Application.persistentDataPath, file);
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, T>>(File.ReadAllText(path)) : new Dictionary<string, T>();
        }

        internal static void Store<T>(string file, Dictionary<string, T> values)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, file), JsonSerializer.Serialize(values));
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        Japanese,
        Unknown
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static bool isMobilePlatform => false;

        /// <summary>From the machine's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                switch (culture.Name)
                {
                    case "zh-Hans": case "zh-CN": case "zh-SG": return SystemLanguage.ChineseSimplified;
                    case "zh-Hant": case "zh-TW": case "zh-HK": return SystemLanguage.ChineseTraditional;
                }
                // Languages other than Chinese, Japanese and English give Unknown here, unlike
                // Unity, which has a value for French, German and many others.
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class DisallowMultipleComponent : Attribute { }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
