// A plain stand-in of the Unity engine for this project's player: time, screen, application,
// debug log, player prefs and input. The player sets the time and the input each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values here; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Reachable when the player has a server (Player.Server); else offline.</summary>
        public static NetworkReachability internetReachability
        {
            get { return Player.Server == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url)
        {
            // Nothing is opened; the address only goes to Player.Print.
            Player.Print("url", url);
        }
    }

    public static class Debug
    {
        /// <summary>The player is a development player.</summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Player.Print("log", message == null ? "Null" : message.ToString());
        }
    }

    /// <summary>
    /// Kept in memory and written as JSON to Player.PrefsFile (when set) on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();
        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal static void LoadFile(string path)
        {
            s_values.Clear();
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
            {
                s_values[pair.Key] = pair.Value;
            }
        }

        public static void Save()
        {
            if (Player.PrefsFile != null)
            {
                File.WriteAllText(Player.PrefsFile, JsonSerializer.Serialize(s_values, s_options));
            }
        }

        public static bool HasKey(string key)
        {
            return s_values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return s_values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            s_values.Remove(key);
            Save();
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Mouse button 0 and touches, as the player last set them.</summary>
    public static class Input
    {
        internal static readonly List<Touch> s_touches = new List<Touch>();
        internal static bool s_down;
        internal static bool s_held;
        internal static bool s_up;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

        internal static void Reset()
        {
            s_touches.Clear();
            s_down = s_held = s_up = false;
            mousePosition = Vector3.zero;
        }
    }
}
