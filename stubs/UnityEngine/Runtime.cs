// Stand-in for the Unity engine's runtime services: Time (a fixed 1/30 s step of game time),
// Debug (printed to the console), Application (LoadLevel through the host, persistentDataPath from
// the GAME_DATA_PATH setting), PlayerPrefs (kept in a file) and Resources (text assets from the
// Resources folder, blank placeholders for everything else).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public const float fixedStep = 1f / 30f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get { return Scene.FrameCount; } }
        internal static void Advance()
        {
            unscaledDeltaTime = fixedStep;
            deltaTime = fixedStep * timeScale;
            time += deltaTime;
            unscaledTime += fixedStep;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        // Where Debug output goes; the host prints it.
        public static Action<string, LogType> Output = (m, t) => Console.WriteLine(m);
        static void Emit(object message, LogType type, string stack = "")
        {
            string text = message == null ? "Null" : message.ToString();
            Output?.Invoke(text, type);
            Application.Report(text, stack, type);
        }
        public static void Log(object message) { Emit(message, LogType.Log); }
        public static void Log(object message, Object context) { Emit(message, LogType.Log); }
        public static void LogWarning(object message) { Emit(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Emit(message, LogType.Warning); }
        public static void LogError(object message) { Emit(message, LogType.Error); }
        public static void LogError(object message, Object context) { Emit(message, LogType.Error); }
        public static void LogException(Exception e)
        {
            string stack = e.StackTrace ?? "";
            var frames = stack.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("at ")).Select(l => l.Substring(3)).ToList();
            string where = string.Join(" < ", frames.Take(1).Concat(frames.Skip(1).Where(l => !l.StartsWith("System.") && !l.StartsWith("LitJson.")).Take(2)));
            Emit(e.GetType().Name + ": " + e.Message + " at " + where, LogType.Exception, stack);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static readonly List<LogCallback> logCallbacks = new List<LogCallback>();

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Starts at 30 here, where Unity's default is -1, meaning the platform's own rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;

        public static void LoadLevel(string name) { Scene.LoadLevel(name); }
        /// <summary>
        /// Index 0 becomes the scene named GameStart and any other index is passed on as its
        /// digits, so 2 passes the name "2"; Unity loads by build index instead.
        /// </summary>
        public static void LoadLevel(int index) { Scene.LoadLevel(index == 0 ? "GameStart" : index.ToString()); }
        /// <summary>
        /// Only logs here; Unity closes the player, and ignores the call in the editor.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
        /// <summary>No browser or store here: prints the address it would open.</summary>
        public static void OpenURL(string url) { Debug.Log("[url] " + url); }
        /// <summary>
        /// Handlers pile up here and a null is skipped, where Unity keeps a single callback that
        /// each registration replaces.
        /// </summary>
        public static void RegisterLogCallback(LogCallback handler) { if (handler != null) logCallbacks.Add(handler); }
        internal static void Report(string text, string stack, LogType type) { foreach (LogCallback cb in logCallbacks.ToList()) cb(text, stack, type); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static string loadedFrom;
        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }
        /// <summary>
        /// Each set writes the whole file at once, where Unity holds changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, string v) { Values[key] = v; Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static void SetInt(string key, int value) { Set(key, "i" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        // The prefabs the host makes (a blank prefab holding the game's scripts), by Resources path.
        public static readonly Dictionary<string, Func<GameObject>> PrefabMakers = new Dictionary<string, Func<GameObject>>();
        internal static void Unload() { loaded.Clear(); }
        static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes" };

        // The Resources folder: the GAME_RESOURCES setting, else the nearest Resources folder above the program.
        public static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                if (!string.IsNullOrEmpty(dir)) return dir;
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
                return Path.Combine(AppContext.BaseDirectory, "Resources");
            }
        }

        static string TextFile(string path)
        {
            foreach (string ext in textExtensions)
            {
                string f = Path.Combine(Folder, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (loaded.TryGetValue(key, out Object cached) && cached) return cached;
            Object asset;
            string file = TextFile(path);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
                asset = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            else if (type == typeof(TextAsset))
                return null;
            else if (PrefabMakers.TryGetValue(path, out Func<GameObject> make) && (type == typeof(Object) || type == typeof(GameObject)))
                asset = make();
            else if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(Path.GetFileName(path), true) { isPlaceholder = true };
                asset = type == typeof(Object) || type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            else asset = Placeholders.Blank(type, Path.GetFileName(path), null);
            loaded[key] = asset;
            return asset;
        }
    }
}
