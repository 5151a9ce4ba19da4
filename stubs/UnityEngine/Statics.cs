// Stand-in for the Unity engine (UnityEngine 4): time, input, screen, application, prefs, resources
// and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        H = 104,
        L = 108
    }

    public static class Input
    {
        public static int touchCount
        {
            get { return Host.touches.Count; }
        }

        public static Touch[] touches
        {
            get { return Host.touches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return Host.touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Host.keysUp.Contains(key);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width is a read-only property that reports the real window; here it is a
        /// writable field that starts at 1280.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static bool showCursor = true;
        public static bool lockCursor;
        public static int sleepTimeout;
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName { get; internal set; }

        // Stand-in API: the host switches the network.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The scene is built on the next frame.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Host.LoadLevel(levelName);
        }

        public static void Quit()
        {
            // Only sets the host's flag for a test to read; Unity's Quit closes the player.
            Host.quit = true;
        }
    }

    // Kept in the file that the host opens; without one they live in memory only.
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        static string file;

        // Stand-in API.
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts[1] == "int") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[1] == "float") values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else values[parts[0]] = parts[2];
            }
        }

        // Stand-in API: every saved key with its value.
        public static IEnumerable<KeyValuePair<string, object>> All()
        {
            return values;
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(pair.Key + "\t" + type + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            // Rewrites the whole file on every set, so values are kept at once; Unity holds prefs
            // in memory until Save or quit.
            File.WriteAllLines(file, lines);
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    // A prefab registered by the host, else the text asset <path>.txt under the Resources folder.
    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only prefabs the host registered and .txt text assets can load here; Unity loads any
            // asset type under Resources.
            GameObject prefab = Host.LoadPrefab(path);
            if (prefab != null) return prefab;
            string file = Path.Combine(Host.resourcesFolder, path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.print(Convert.ToString(message, CultureInfo.InvariantCulture));
        }
    }
}
