// Stand-in for Unity's Time, Application, Resources/TextAsset, PlayerPrefs, Input/KeyCode, Debug and reachability.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        static float s_scale = 1f;
        internal static float s_levelStart;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_levelStart; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return s_scale; } set { s_scale = Math.Max(0f, value); } }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; deltaTime = dt * s_scale;
            time += deltaTime; unscaledTime += dt; realtimeSinceStartup += dt;
        }
        internal static void Reset()
        {
            s_scale = 1f; s_levelStart = 0;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0; frameCount = 0;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class iPhoneSettings
    {
        public static iPhoneNetworkReachability internetReachability { get { return (iPhoneNetworkReachability)Application.internetReachability; } }
    }

    public static class Application
    {
        internal static string s_loaded = "";
        public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }
        public static string loadedLevelName { get { return s_loaded; } }
        /// <summary>The game is an Android build; the stand-ins answer as that player.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath
        {
            get
            {
                // Unity uses a fixed per-platform folder; here the folder is GAME_SAVE_DIR, or
                // save under the working directory when that is unset or empty, and it is created
                // on every read.
                string d = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") is string s && s.Length > 0 ? s : "save");
                Directory.CreateDirectory(d);
                return d;
            }
        }
        public static NetworkReachability internetReachability
        {
            // Unity asks the device; here the answer is NotReachable only when GAME_OFFLINE is 1,
            // and otherwise always the local-network value, never the carrier one.
            get { return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        /// <summary>Sets EngineHost.QuitRequested; the host ends its loop and sends OnApplicationQuit.</summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
        public byte[] bytes { get; internal set; } = new byte[0];
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions
        {
            IncludeFields = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip,
            Converters = { new JsonStringEnumConverter() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AddSerializeFields } }
        };

        // Private fields marked [SerializeField] are filled too, as Unity's asset loader does.
        static void AddSerializeFields(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            for (Type t = ti.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(SerializeField), false) || HasProp(ti, f.Name)) continue;
                    JsonPropertyInfo p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    FieldInfo fi = f;
                    p.Get = fi.GetValue; p.Set = fi.SetValue;
                    ti.Properties.Add(p);
                }
        }

        static bool HasProp(JsonTypeInfo ti, string n)
        {
            foreach (JsonPropertyInfo p in ti.Properties) if (p.Name == n) return true;
            return false;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string json = basePath + ".json";
            // Each call here builds a new object, either from the JSON file or as a new prefab
            // template, whereas Unity hands back the same loaded asset on repeated loads.
            if (File.Exists(json) && !typeof(Component).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(TextAsset))
            {
                var o = (Object)JsonSerializer.Deserialize(File.ReadAllText(json), type, s_json);
                if (o != null && o.name == "") o.name = Path.GetFileName(path);
                return o;
            }
            if (File.Exists(json) && typeof(Component).IsAssignableFrom(type))
            {
                // A prefab: an active template under an inactive holder, so it is not live but its clones are.
                GameObject holder = new GameObject("Resources");
                holder.SetActive(false);
                GameObject prefab = new GameObject(Path.GetFileName(path));
                prefab.transform.parent = holder.transform;
                return prefab.AddComponent(type);
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in new[] { ".txt", ".csv", ".bytes", ".json", ".xml" })
                    if (File.Exists(basePath + ext))
                    {
                        byte[] b = File.ReadAllBytes(basePath + ext);
                        return new TextAsset { name = Path.GetFileName(path), bytes = b, text = File.ReadAllText(basePath + ext) };
                    }
            return null;
        }
    }

    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Read()
        {
            string f = FilePath;
            return File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
        }
        static void Write(Dictionary<string, string> d) { File.WriteAllText(FilePath, JsonSerializer.Serialize(d)); }
        /// <summary>
        /// Every Set reads and rewrites the JSON file at once, so Save has nothing left to do;
        /// Unity keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, string tagged) { var d = Read(); d[key] = tagged; Write(d); }
        static string Get(string key, char tag)
        {
            return Read().TryGetValue(key, out string v) && v.Length > 1 && v[0] == tag ? v.Substring(2) : null;
        }
        public static void SetInt(string key, int value) { Set(key, "i:" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v != null ? int.Parse(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v != null ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Read().ContainsKey(key); }
        public static void DeleteKey(string key) { var d = Read(); if (d.Remove(key)) Write(d); }
        public static void DeleteAll() { Write(new Dictionary<string, string>()); }
        public static void Save() { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_queued = new HashSet<KeyCode>(), s_now = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return s_now.Contains(key); }
        /// <summary>
        /// GetKey matches GetKeyDown, true only for the one frame a queued key applies, and
        /// GetKeyUp is always false; in Unity, GetKey stays true while a key is held and GetKeyUp
        /// fires on release.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_now.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }
}
