// Plain stand-in for Unity's application, input, logging, prefs and resources services (no device, no store).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        private static string dataPath = Path.Combine(Path.GetTempPath(), "game-stand-in", "persistent");
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string version = "1.0";
        public static string identifier = "com.example.game";
        public static bool isPlaying => true;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            // Unity's persistentDataPath is read-only; this setter lets the folder be redirected.
            set => dataPath = value;
        }
        public static void OpenURL(string url) => OpenedUrls.Add(url);
        public static void Quit() => QuitRequested = true;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Debug
    {
        public static bool quiet;
        private static void Write(string prefix, object message)
        {
            if (!quiet) Console.Out.WriteLine(prefix + message);
        }
        public static void Log(object message, Object context = null) => Write("", message);
        public static void LogWarning(object message, Object context = null) => Write("[Warning] ", message);
        public static void LogError(object message, Object context = null) => Write("[Error] ", message);
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split(' ');
                        if (p.Length != 3) continue;
                        string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
                        prefs[key] = p[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
                            : p[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                    }
                return prefs;
            }
        }

        internal static void ResetForHost() => prefs = null;

        private static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);

        /// <summary>
        /// Only this call writes the file here, so unsaved changes are lost; Unity also writes
        /// prefs to disk on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Prefs)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                lines.Add(type + " " + Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(value));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    /// <summary>Unity's JSON for serializable objects, handed on to System.Text.Json (public fields, enums as numbers).</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties and skips private fields, where Unity's
        /// JsonUtility writes public fields and [SerializeField] private fields but no properties.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Resources
    {
        /// <summary>
        /// Any path, even one with no asset behind it, gives a new 1x1 texture here; Unity returns
        /// null when nothing is found.
        /// </summary>
        public static Object Load(string path) => new Texture2D(1, 1) { name = path };
        public static T Load<T>(string path) where T : Object => typeof(T).IsAssignableFrom(typeof(Texture2D)) ? (T)Load(path) : null;
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
