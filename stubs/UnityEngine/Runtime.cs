// Stand-in for Unity's runtime services (UnityEngine): Time, Debug (to standard output),
// Application, PlayerPrefs, Resources (src/Resources files and objects the host registers),
// TextAsset, Screen, SystemInfo, Input (state the host sets) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unlike Unity, where these read real elapsed time, smoothed frame time and time since the
        /// scene loaded, here they only mirror unscaledTime, deltaTime and time.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time;
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float fixedUnscaledTime => fixedTime;
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }

        /// <summary>
        /// The host advances the clock here, not an engine loop. deltaTime is clamped before
        /// scaling: with dt 0.5, the 0.3333333 cap and timeScale 0.5, deltaTime is about 0.1667
        /// while unscaledDeltaTime stays 0.5.
        /// </summary>
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = Mathf.Min(dt, maximumDeltaTime) * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context overloads ignore the object, which Unity uses to point at it from the
        /// console.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }

        static void Write(LogType type, object message)
        {
            string text = message is Exception e ? e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace : message?.ToString() ?? "Null";
            string line = type == LogType.Log ? text : type + ": " + text;
            lock (typeof(Debug)) Console.WriteLine(line);
            // Listeners get an empty stack trace for anything but an exception, unlike Unity,
            // which passes the call stack for ordinary logs too.
            Application.RaiseLog(text, message is Exception ex ? ex.StackTrace : "", type);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, tvOS = 31 }
    public enum SystemLanguage { English = 10, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string c, string s, LogType t) => logMessageReceived?.Invoke(c, s, t);

        /// <summary>The device's files folder; the host sets it (--data).</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-data");
        public static string dataPath => AppContext.BaseDirectory;
        public static string temporaryCachePath => Path.Combine(persistentDataPath, "cache");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Platform, editor and mobile values are fixed as an Android player, whatever the host
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static bool isPlaying => true;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.game.flightcombat";
        public static string productName { get; set; } = "Game";
        public static string unityVersion => "2019.4";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Quit only sets quitRequested and logs; unlike Unity it closes nothing.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> gPrefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        /// <summary>
        /// Prefs load once, lazily, from playerprefs.txt rather than Unity's platform storage: each
        /// line is the key, a tab, i, f or s, a tab, then Base64 of the value's UTF-8 text, and
        /// lines with fewer than three fields are skipped. Forget drops the cache so the next read
        /// reloads the file.
        /// </summary>
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (gPrefs != null) return gPrefs;
                gPrefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = Encoding.UTF8.GetString(Convert.FromBase64String(p[2]));
                        gPrefs[p[0]] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
                    }
                return gPrefs;
            }
        }
        internal static void Forget() { gPrefs = null; }
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();
        /// <summary>
        /// Only this call writes the file; Unity also saves prefs on quit, this stub does not.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p =>
                p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
                Convert.ToBase64String(Encoding.UTF8.GetBytes(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)))));
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { mBytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { mBytes = bytes; }
        public string text => Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF');
        public byte[] bytes => mBytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> gRegistered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> gPlaceholders = new Dictionary<string, Object>();
        static readonly string[] gExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".jpg", ".png" };

        /// <summary>The folder that holds the Resources files (src/Resources copied to the output).</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Registers an object (a prefab built by the host) under a Resources path.</summary>
        public static void Register(string path, Object obj) => gRegistered[path] = obj;
        internal static void Reset() { gRegistered.Clear(); gPlaceholders.Clear(); }
        /// <summary>The registered prefab of that name (as an asset bundle holds it), or null.</summary>
        internal static GameObject Prefab(string name) => gRegistered.Values.OfType<GameObject>().FirstOrDefault(o => o.name == name);

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Order: a registered object of the type, a component on a registered prefab, a file under
        /// Root trying gExtensions in order, then a placeholder for art and sound types.
        /// Load&lt;Sprite&gt;("ui/icon") with nothing registered makes an empty Sprite named
        /// "icon", cached under the type's full name, a colon and the path, so later calls get that
        /// same object where Unity would return null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (gRegistered.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
            // A component type loads the component on the prefab's root, as in Unity.
            if (o is GameObject prefab && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            if (type.IsAssignableFrom(typeof(TextAsset)) || type == typeof(TextAsset))
            {
                string file = gExtensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (Placeholder(type))
            {
                string key = type.FullName + ":" + path;
                if (!gPlaceholders.TryGetValue(key, out o))
                {
                    o = (Object)Activator.CreateInstance(type, true);
                    o.name = Path.GetFileName(path);
                    gPlaceholders[key] = o;
                }
                return o;
            }
            return null;
        }
        /// <summary>
        /// LoadAll sees only registered objects, never files under Root, unlike Unity.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            gRegistered.Where(p => p.Key == path || p.Key.StartsWith(path + "/")).Select(p => p.Value).OfType<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll<Object>(path);
        public static void UnloadUnusedAssets() { }
        public static void UnloadAsset(Object asset) { }

        // Art and sound can't be had: they load as blank placeholders.
        static bool Placeholder(Type t) =>
            t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(AudioClip) || t == typeof(Material);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        /// <summary>
        /// dpi and the refresh rate are fixed at 320 and 60, and width and height are settable,
        /// unlike Unity.
        /// </summary>
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }
    public struct Resolution { public int width, height, refreshRate; }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        public static int systemMemorySize => 4096;
        public static string deviceModel => "Host";
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string operatingSystem => "Android OS (host)";
        public static int graphicsMemorySize => 1024;
        public static int processorCount => Environment.ProcessorCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        /// <summary>Touches, keys and the accelerometer as the host or a test sets them.</summary>
        public static readonly List<Touch> Touches = new List<Touch>();
        public static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly bool[] MouseHeld = new bool[3];
        public static readonly bool[] MouseDown = new bool[3];

        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => Touches.Count;
        public static Touch[] touches => Touches.ToArray();
        public static Touch GetTouch(int index) => Touches[index];
        public static bool GetKey(KeyCode key) => KeysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
        /// <summary>
        /// Release queries and GetButtonDown always give false, unlike Unity; KeysDown and
        /// MouseDown stay set until the host or a test clears them, so a press is not limited to
        /// one frame.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool anyKey => KeysHeld.Count > 0;
        public static bool anyKeyDown => KeysDown.Count > 0 || MouseDown.Any(b => b);
        public static bool GetMouseButton(int button) => MouseHeld[button];
        public static bool GetMouseButtonDown(int button) => MouseDown[button];
        public static bool GetMouseButtonUp(int button) => false;
        public static float GetAxis(string axis) => Axes.TryGetValue(axis, out float v) ? v : 0f;
        public static float GetAxisRaw(string axis) => GetAxis(axis);
        public static bool GetButton(string button) => GetAxis(button) != 0f;
        public static bool GetButtonDown(string button) => false;

        internal static void Reset()
        {
            Touches.Clear(); KeysHeld.Clear(); KeysDown.Clear(); Axes.Clear();
            Array.Clear(MouseHeld, 0, 3); Array.Clear(MouseDown, 0, 3);
            acceleration = new Vector3(0f, 0f, -1f);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2
    }

    // --- inspector attributes (no behaviour outside the editor) ---
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    public sealed class ColorUsageAttribute : PropertyAttribute { public ColorUsageAttribute(bool showAlpha) { } public ColorUsageAttribute(bool showAlpha, bool hdr) { } }
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
