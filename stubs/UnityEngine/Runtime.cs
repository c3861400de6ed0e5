// Stand-in for Unity's engine (UnityEngine): Input, Screen, Application, Debug, PlayerPrefs and Handheld
// on a stand-in phone whose input the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, R = 114, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1 = 324 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition, rawPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition;
        public static Vector3 acceleration = new Vector3(0, 0, -1);
        public static bool multiTouchEnabled = true;
        public static Gyroscope gyro = new Gyroscope();

        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetMouseButton(int b) { return buttons.Contains(b); }
        /// <summary>
        /// A press stays in the Down set until the host calls EndFrame, while Unity clears it by
        /// itself at each frame.
        /// </summary>
        public static bool GetMouseButtonDown(int b) { return buttonsDown.Contains(b); }
        public static bool GetMouseButtonUp(int b) { return buttonsUp.Contains(b); }
        public static bool GetKey(KeyCode k) { return keys.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
        /// <summary>
        /// An axis the host never set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        /// <summary>
        /// Gives the same value as GetAxis, since this stub applies no smoothing to either.
        /// </summary>
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || buttonsDown.Count > 0; } }

        // what the host does to the phone
        public static void SetTouches(params Touch[] list) { touchList = list; }
        public static void SetMouseButton(int b, bool down)
        {
            if (down && buttons.Add(b)) buttonsDown.Add(b);
            if (!down && buttons.Remove(b)) buttonsUp.Add(b);
        }
        public static void SetKey(KeyCode k, bool down)
        {
            if (down && keys.Add(k)) keysDown.Add(k);
            if (!down && keys.Remove(k)) keysUp.Add(k);
        }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// The frame is over: what was pressed or released this frame is no longer new.
        public static void EndFrame() { buttonsDown.Clear(); buttonsUp.Clear(); keysDown.Clear(); keysUp.Clear(); }
        public static void Reset()
        {
            EndFrame(); buttons.Clear(); keys.Clear(); axes.Clear(); touchList = new Touch[0];
            mousePosition = Vector3.zero; acceleration = new Vector3(0, 0, -1);
        }
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
        public Vector3 rotationRate, rotationRateUnbiased, gravity = new Vector3(0, -1, 0), userAcceleration;
        public float updateInterval;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
        public static int sleepTimeout;
        public static float dpi = 320;
        public static bool fullScreen = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived, logMessageReceivedThreaded;
        static readonly HashSet<UserAuthorization> granted = new HashSet<UserAuthorization>();
        public static bool isQuitting;
        public static int targetFrameRate = -1;
        public static bool runInBackground;

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                p = Path.GetFullPath(string.IsNullOrEmpty(p) ? "persistent" : p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return Path.GetFullPath("Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>
        /// Always Android and never the editor, whatever machine runs the host, whereas Unity
        /// reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        /// <summary>
        /// Only sets isQuitting and logs; unlike in Unity, the program keeps running.
        /// </summary>
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Only logs the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        // the stand-in phone grants what is asked
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            granted.Add(mode);
            return new AsyncOperation { isDone = true, progress = 1 };
        }
        public static bool HasUserAuthorization(UserAuthorization mode) { return granted.Contains(mode); }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
            if (logMessageReceivedThreaded != null) logMessageReceivedThreaded(condition, stackTrace, type);
        }
        public static void ClearLogHandlers() { logMessageReceived = null; logMessageReceivedThreaded = null; }
    }

    public static class Debug
    {
        public static bool isDebugBuild = true;
        public static void Log(object message) { Application.Log(Text(message), Environment.StackTrace, LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Application.Log(Text(message), Environment.StackTrace, LogType.Warning); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Application.Log(Text(message), Environment.StackTrace, LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception); }
        /// <summary>
        /// The drawing calls have empty bodies here; Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
    }

    /// Kept as JSON under the persistent data path.
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Load()
        {
            return System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        }
        /// <summary>
        /// Every set and DeleteKey rewrites the whole file at once, so Save has nothing left to do,
        /// whereas Unity keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, string value) { var d = Load(); d[key] = value; System.IO.File.WriteAllText(File, JsonSerializer.Serialize(d)); }
        static string Get(string key) { string v; return Load().TryGetValue(key, out v) ? v : null; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static float GetFloat(string key, float defaultValue = 0) { float v; return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static bool HasKey(string key) { return Get(key) != null; }
        public static void DeleteKey(string key) { var d = Load(); d.Remove(key); System.IO.File.WriteAllText(File, JsonSerializer.Serialize(d)); }
        public static void DeleteAll() { if (System.IO.File.Exists(File)) System.IO.File.Delete(File); }
        public static void Save() { }
    }

    public static class Handheld
    {
        public static readonly List<string> playedMovies = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
        {
            // Only records the path in playedMovies and logs; no movie plays, and true comes back
            // at once.
            playedMovies.Add(path);
            Debug.Log("Handheld.PlayFullScreenMovie " + path + " " + mode);
            return true;
        }
        public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full); }
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }
}
