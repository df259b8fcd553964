// Stand-in for the game engine's runtime services (UnityEngine, UnityEngine.SceneManagement): time,
// scenes, Resources from the build output's Resources folder, PlayerPrefs in memory, input and the
// platform, screen, device and quality values that the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This follows the frame's scaled delta. In Unity, fixedDeltaTime is its own settable
        /// physics step (0.02 by default), separate from frame time.
        /// </summary>
        public static float fixedDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = unscaledTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
    public class Texture : Object
    {
        /// <summary>Goes up each time the texture is updated, as by a render into it.</summary>
        public uint updateCount { get; internal set; }
    }
    public class Texture2D : Texture { }
    public class Cubemap : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }
        /// <summary>
        /// The shader argument is dropped, unlike Unity, where the new material uses that shader.
        /// </summary>
        public Material(Shader shader) { }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0f;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault(f => type.IsAssignableFrom(AssetType(f, type)));
            return file == null ? null : LoadFile(file, type);
        }

        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => typeof(T).IsAssignableFrom(AssetType(f, typeof(T))))
                .Select(f => (T)LoadFile(f, typeof(T))).ToArray();
        }

        internal static void UnloadAll() => loaded.Clear();

        static Type AssetType(string file, Type wanted)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".xml": case ".txt": case ".json": case ".bytes": return typeof(TextAsset);
                case ".prefab": return typeof(GameObject);
                case ".png": case ".jpg": case ".tga": return wanted == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D);
                case ".mat": return typeof(Material);
                case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
                default: return typeof(void);
            }
        }

        static Object LoadFile(string file, Type wanted)
        {
            Type type = AssetType(file, wanted);
            string key = file + "|" + type.Name;
            if (loaded.TryGetValue(key, out Object o) && !o.destroyed) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(TextAsset)) o = new TextAsset { text = File.ReadAllText(file) };
            else if (type == typeof(GameObject)) o = Prefab.Parse(File.ReadAllLines(file), name);
            else if (type == typeof(Material)) o = new Material((Shader)null);
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return loaded[key] = o;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Values live only in memory for this process and Save writes nothing, unlike Unity, which
        /// keeps them on disk between runs.
        /// </summary>
        public static void Save() { }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration { get; set; }
        /// <summary>
        /// An axis that was never set gives 0 here. Unity throws for an axis name not set up in its
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>Host call: what the player holds on an axis.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static void Reset() { axes.Clear(); acceleration = Vector3.zero; }
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor,
        WebGLPlayer, WP8Player, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM, TizenPlayer, BlackBerryPlayer,
        PS4, XboxOne, tvOS
    }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Application
    {
        /// <summary>
        /// The host can set this, and isPlaying too. In Unity both are read-only and report the
        /// running player.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults the host may set. Unity's width and height are read-only and
        /// give the real display size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// These are fixed numbers, not the device's. In Unity these are read-only hardware
        /// reports.
        /// </summary>
        public static int graphicsShaderLevel { get; set; } = 50;
        public static int systemMemorySize { get; set; } = 8192;
        public static int graphicsMemorySize { get; set; } = 2048;
        public static int processorCount { get; set; } = 4;
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class QualitySettings
    {
        public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        class Level
        {
            public float shadowDistance;
            public int antiAliasing, masterTextureLimit;
            public AnisotropicFiltering anisotropicFiltering;
        }

        // One settings set a level; the setters below change the current level's set, as the
        // engine does.
        static readonly Level[] levels = Enumerable.Range(0, names.Length).Select(i => new Level
        {
            shadowDistance = new float[] { 15, 20, 40, 70, 150, 150 }[i],
            antiAliasing = new[] { 0, 0, 0, 2, 4, 8 }[i],
            masterTextureLimit = i < 2 ? 1 : 0,
            anisotropicFiltering = i < 2 ? AnisotropicFiltering.Disable : i < 5 ? AnisotropicFiltering.Enable : AnisotropicFiltering.ForceEnable
        }).ToArray();
        static int level = names.Length - 1;
        static Level Current => levels[level];

        public static float shadowDistance { get => Current.shadowDistance; set => Current.shadowDistance = value; }
        public static int masterTextureLimit { get => Current.masterTextureLimit; set => Current.masterTextureLimit = value; }
        public static int antiAliasing { get => Current.antiAliasing; set => Current.antiAliasing = value; }
        public static AnisotropicFiltering anisotropicFiltering { get => Current.anisotropicFiltering; set => Current.anisotropicFiltering = value; }

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors print just like Log and are muted with it, unlike Unity, which tags
        /// each message with its log type.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
    }

    public static class Caching
    {
        /// <summary>
        /// This clears nothing and always reports success, unlike Unity, which deletes its cached
        /// downloads.
        /// </summary>
        public static bool CleanCache() => true;
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    public class PropertyAttribute : Attribute { public int order { get; set; } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName, null);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Host.LoadScene(sceneName, operation);
            return operation;
        }
    }
}
