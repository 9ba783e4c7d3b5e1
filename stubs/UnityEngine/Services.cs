// Stand-in for Unity's engine services: PlayerPrefs (in memory), Resources (src/Resources/ files
// as TextAsset, any other path as a placeholder), Debug (standard output), Application, Input
// (a key is down for the frame after the host's Engine.Press), SystemInfo, Handheld, TouchScreenKeyboard, WWW (file:// only, no network),
// AndroidJavaClass (throws, as off Android), assets and components with no behaviour here
// (AudioClip, AudioSource, Texture2D, LineRenderer, BoxCollider), and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Save writes nothing, and the values live only in a static dictionary for the life of the
        /// process, whereas Unity's PlayerPrefs are kept on disk between runs.
        /// </summary>
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays, and isPlaying stays true until Stop, even for a clip that does not loop;
        /// in Unity it turns false once such a clip has finished.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class LineRenderer : Component
    {
        readonly List<Vector3> points = new List<Vector3>();
        public Color startColor = Color.white, endColor = Color.white;
        public int sortingOrder;
        public void SetPositions(Vector3[] positions) { points.Clear(); points.AddRange(positions); }
        public int positionCount { get { return points.Count; } set { while (points.Count < value) points.Add(Vector3.zero); points.RemoveRange(value, points.Count - value); } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            string name = Path.GetFileName(path);
            if (file != null && type != typeof(GameObject))
                return new TextAsset { name = name, text = File.ReadAllText(file) };
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                // As in Unity, a path gives the same asset each time, and assets outlive scenes.
                GameObject prefab;
                if (!prefabs.TryGetValue(path, out prefab))
                {
                    prefabs[path] = prefab = new GameObject(name) { placeholder = true, asset = true };
                    Engine.roots.Remove(prefab);
                }
                return prefab;
            }
            // Unity's Load gives null for a path with no asset, but this stub builds a placeholder
            // of the requested type and names it after the last path part.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = name;
            return placeholder;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        static void Write(string kind, object message)
        {
            Console.Out.WriteLine(kind + message);
        }
    }

    public static class Application
    {
        internal static bool quitting;
        /// <summary>Not a Unity member: true once Quit has been called; the host stops its frames then.</summary>
        public static bool isQuitting { get { return quitting; } }
        public static int targetFrameRate { get; set; }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        /// <summary>
        /// OpenURL only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { quitting = true; Debug.Log("Application.Quit"); }
    }

    public enum KeyCode { Return = 13, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-0000"; } }
        public static string deviceModel { get { return "Stand-in"; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    public enum TouchScreenKeyboardType { Default }
    public class TouchScreenKeyboard
    {
        public string text = "";
        public bool done;
        public bool wasCanceled;
        /// <summary>
        /// No keyboard is shown, so done and wasCanceled stay false unless the caller sets them,
        /// unlike Unity's keyboard, which sets them from the user.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return new TouchScreenKeyboard { text = text }; }
    }

    /// <summary>Reads file:// addresses; anything else fails with an error, as there is no network.</summary>
    public class WWW
    {
        public readonly string url;
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        /// <summary>
        /// Any successful read gives a blank 2×2 texture, because the bytes are never decoded as an
        /// image as Unity's WWW does.
        /// </summary>
        public Texture2D texture { get { return error == null ? new Texture2D(2, 2) : null; } }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (!url.StartsWith("file://")) throw new IOException("no network");
                bytes = File.ReadAllBytes(url.Substring("file://".Length));
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                error = "Cannot connect to destination host: " + e.Message;
                text = "";
                bytes = new byte[0];
            }
        }
    }

    /// <summary>Off Android there is no Java class to reach: throws, as Unity does.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject: no Java VM off Android"); }
        public T Call<T>(string methodName, params object[] args) { throw new Exception("AndroidJavaObject: no Java VM off Android"); }
        public T Get<T>(string fieldName) { throw new Exception("AndroidJavaObject: no Java VM off Android"); }
        public T GetStatic<T>(string fieldName) { throw new Exception("AndroidJavaObject: no Java VM off Android"); }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";

        /// <summary>Not a Unity member: the host registers what loading a scene of that name builds.</summary>
        public static void Register(string name, Action build) { builders[name] = build; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>Destroys every object, then builds the scene anew.</summary>
        public static void LoadScene(string name)
        {
            // Loading runs at once, inside this call, while Unity's LoadScene finishes only in the
            // next frame.
            Engine.DestroyAll();
            active = name;
            builders[name]();
        }
    }
}
