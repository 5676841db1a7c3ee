// A plain stand-in for the Unity engine: time, screen, application, JSON, input, resources and project settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double clock, real;

        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time => (float)clock;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static bool fullScreen;
        public static int width = 800, height = 600;
    }

    public static class Application
    {
        static string dataPath;

        public static int targetFrameRate = -1;

        public static string persistentDataPath
        {
            // The default here is a fresh temporary folder per process, created on each read,
            // unlike Unity's fixed per-application folder.
            get => Directory.CreateDirectory(dataPath ??= Path.Combine(Path.GetTempPath(), "unity-" + Guid.NewGuid().ToString("N"))).FullName;
            set => dataPath = value;
        }

        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        internal static void Reset() => quitting = null;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also writes public properties, unlike Unity's JsonUtility, which
        /// serializes only fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    public enum KeyCode
    {
        None, Space, Escape, LeftShift
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touches.Length;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// The value is returned exactly as the host set it, with no smoothing, unlike Unity's
        /// GetAxis.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);
        public static Touch GetTouch(int index) => touches[index];

        internal static void Set(object control, bool pressed)
        {
            if (pressed ? held.Add(control) : held.Remove(control))
                (pressed ? down : up).Add(control);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> items = new Dictionary<string, Object>();

        public static Object Load(string path) => items.TryGetValue(path, out var item) ? item : null;
    }

    public static class LayerMask
    {
        static string[] layers;

        public static int NameToLayer(string layerName) => Array.IndexOf(layers ??= Settings.Lines("TagManager.asset")
            .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-")).Select(l => l.Trim().TrimStart('-').Trim()).ToArray(), layerName);
    }

    static class Settings
    {
        internal static IEnumerable<string> Lines(string file) => File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", file));
    }
}
