// Stand-in for the Unity engine (UnityEngine), written for this project: Debug, Time, Application, PlayerPrefs, Screen, SystemInfo, Handheld, Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception e) => Write("Exception: ", e);
        public static void LogException(Exception e, Object context) => Write("Exception: ", e);
        /// <summary>
        /// Break does nothing here; in Unity it pauses the editor.
        /// </summary>
        public static void Break() { }
        static void Write(string kind, object message) => Console.Error.WriteLine(kind + (message ?? "Null"));
    }

    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float time => (float)timeD;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// realtimeSinceStartup here is the sum of the frame steps given to Advance, not wall-clock
        /// time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTimeD;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        static double levelStart;
        internal static void LevelLoaded() => levelStart = timeD;
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTimeD += dt;
            timeD += deltaTime;
        }
        internal static void Reset()
        {
            timeD = unscaledTimeD = levelStart = 0; deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }


    public static class Application
    {
        static string dataPath;
        /// <summary>Set by the player: builds the scene of that name (after the old one was destroyed).</summary>
        public static Action<string> sceneLoader;
        /// <summary>Set by the player: the scene names by build index, for LoadLevel(int).</summary>
        public static string[] levelNames = new string[0];
        public static bool isPlaying => true;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("PARKOUR_DATA");
                    // The folder comes from PARKOUR_DATA or from .parkour in the home folder,
                    // while Unity picks a fixed per-application folder for each platform.
                    dataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".parkour");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }
        /// <summary>For tests: another save folder; PlayerPrefs re-read from there.</summary>
        public static void SetPersistentDataPath(string path) { dataPath = path; PlayerPrefs.Reload(); }

        public static void LoadLevel(string name) => EngineLoop.pendingLevel = name;
        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < levelNames.Length) LoadLevel(levelNames[index]);
            else Debug.LogError("Application.LoadLevel: no level " + index);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>() : new Dictionary<string, object>();
                return prefs;
            }
        }
        internal static void Reload() => prefs = null;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int def = 0) => Prefs.TryGetValue(key, out object v) && (v is long || v is double) ? Convert.ToInt32(v) : def;
        public static string GetString(string key, string def = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : def;
        public static void SetInt(string key, int value) => Set(key, (long)value);
        /// <summary>
        /// Every Set writes the whole file at once, while Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1280 by 720, while Unity reports the real display size.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
                // The id is a random GUID kept in a file, so a new save folder gives a new id;
                // Unity's comes from the device.
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            // No movie plays: the call only logs and returns true at once, while Unity plays the
            // file full screen.
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
        public static bool PlayFullScreenMovie(string path) => PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End = 279,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305, LeftAlt = 308, RightAlt = 307,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly Queue<Touch> touchQueue = new Queue<Touch>();
        static Touch? touch;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>No mouse: the player passes touches.</summary>
        public static bool GetMouseButtonDown(int button) => false;
        /// <summary>
        /// At most one touch exists per frame here, while Unity reports every finger.
        /// </summary>
        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => index == 0 && touch.HasValue ? touch.Value : throw new ArgumentOutOfRangeException(nameof(index));

        /// <summary>Driver: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => keysNext.Add(key);
        /// <summary>Driver: queues a touch; each frame takes the next queued touch (none when the queue is empty).</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position, Vector2 deltaPosition) =>
            touchQueue.Enqueue(new Touch { phase = phase, position = position, deltaPosition = deltaPosition });

        internal static void NextFrame()
        {
            keysDown.Clear(); keysDown.UnionWith(keysNext); keysNext.Clear();
            touch = touchQueue.Count > 0 ? touchQueue.Dequeue() : (Touch?)null;
        }
        internal static void Reset()
        {
            keysNext.Clear(); keysDown.Clear(); touchQueue.Clear(); touch = null;
        }
    }
}
