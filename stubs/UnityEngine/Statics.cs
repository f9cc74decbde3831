// Stand-in for UnityEngine's static services: Time (1/60 s a frame, scaled by timeScale),
// Application (the host's scene list, Android platform, OpenURL, Quit), Screen, Debug (stdout),
// PlayerPrefs (a file under persistentDataPath), Random, LayerMask, and the small settings classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled;
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_Unscaled;
        /// <summary>
        /// Unlike Unity, where this is wall-clock time since startup, here it is the same unscaled
        /// game clock, which moves only as frames advance.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_Unscaled;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = Math.Max(0f, value);
        }

        /// <summary>
        /// Each frame adds the fixed Engine.FrameTime rather than the measured frame length Unity
        /// uses, so while timeScale is unchanged every deltaTime is equal.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * s_TimeScale;
            s_Unscaled += unscaledDeltaTime;
            s_Time += deltaTime;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = 0;
            s_TimeScale = 1f;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11 }

    public static class Application
    {
        public static bool isEditor => false;
        /// <summary>
        /// Fixed to Android whatever the host is, unlike Unity, which reports the platform it runs
        /// on; isEditor is likewise always false.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Setting: BLINK_DATA_PATH, else the user's local application data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("BLINK_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Blink");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int loadedLevel => Engine.LoadedLevel;
        public static string loadedLevelName => Engine.LoadedLevelName;
        public static int levelCount => Engine.SceneCount;

        public static void LoadLevel(int index) => Engine.RequestLoad(index);

        public static void LoadLevel(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0) Engine.Report(new ArgumentException("Scene '" + name + "' is not in the build's scene list"));
            else Engine.RequestLoad(index);
        }

        /// <summary>The phone opens the browser: the game loses focus and gets it back.</summary>
        public static void OpenURL(string url)
        {
            Engine.Print("OpenURL: " + url);
            Engine.FocusLostAndBack();
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.Print("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class RenderSettings
    {
        public static float fogDensity { get; set; } = 0.01f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message == null ? "Null" : message.ToString());

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random(1);

        /// <summary>Same sequence every run, so runs and tests repeat.</summary>
        internal static void Reset() => s_Random = new System.Random(1);

        /// <summary>
        /// NextDouble stays below 1, so value and the float Range never reach their upper end,
        /// unlike Unity's, which include it.
        /// </summary>
        public static float value => (float)s_Random.NextDouble();
        public static float Range(float min, float max) => min + (float)s_Random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : s_Random.Next(min, max);
    }

    public static class LayerMask
    {
        static readonly string[] s_Layers =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Player", "Boss", "DoorPanel", "ProjectileColliders", "LookTimerCollisionObjects", "MapTile", "NavMesh", "",
        };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Layers, layerName);
    }

    public static class Resources
    {
        /// <summary>
        /// Frees nothing and returns an operation with no state, unlike Unity's, which unloads
        /// unreferenced assets and reports its progress.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AsyncOperation { }

    /// <summary>Key-value store kept in memory and written to PlayerPrefs.json under
    /// persistentDataPath on Save (and on Quit).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, JsonElement>();
                if (File.Exists(FilePath))
                    s_Values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? s_Values;
                return s_Values;
            }
        }

        internal static void Reset() => s_Values = null;

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;

        public static string GetString(string key) => GetString(key, string.Empty);

        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
