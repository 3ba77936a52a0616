// Stand-in for Unity's runtime services: Time, Application, Debug, Input, PlayerPrefs, Resources, WWW, Camera, Rigidbody and audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, realtimeSinceStartup;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum KeyCode { None, Escape }

    public static class Application
    {
        public static int targetFrameRate = -1;
        internal static bool quitRequested;
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData"); }
        }
        public static RuntimePlatform platform
        {
            // Unlike Unity, which reports the device the player runs on, this stub picks the
            // platform from the UNITY_PLATFORM environment variable: only the exact value Android
            // gives Android, and any other value or no variable gives LinuxPlayer.
            get { return Environment.GetEnvironmentVariable("UNITY_PLATFORM") == "Android" ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer; }
        }
        public static bool isQuitting { get { return quitRequested; } }
        /// <summary>
        /// Only sets the flag that isQuitting reads, whereas Unity's player shuts down.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    // Ints and strings, written at once to a plain text file (one key=value a line) in persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Data
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    data = File.Exists(loadedFrom)
                        ? File.ReadAllLines(loadedFrom).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
                        : new Dictionary<string, string>();
                }
                return data;
            }
        }

        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Data.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out var v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void SetString(string key, string value)
        {
            Data[key] = value;
            Write();
        }
        public static void DeleteAll()
        {
            Data.Clear();
            Write();
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        // A view is a .prefab text file: two spaces of indent a level, the name (a leading ! starts it inactive), then its component types;
        // onClick=Method adds to its button's onClick, as the Inspector does, a call of Method on the view's screen (the root).
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out var obj))
            {
                if (typeof(T) == typeof(GameObject))
                {
                    string file = Path.Combine(Root, path + ".prefab");
                    if (File.Exists(file)) obj = Parse(File.ReadAllLines(file));
                }
                else if (typeof(T) == typeof(AudioClip))
                {
                    string dir = Path.GetDirectoryName(Path.Combine(Root, path));
                    if (Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0)
                        obj = new AudioClip { name = Path.GetFileName(path) };
                }
                if (obj != null) loaded[path] = obj;
            }
            return obj as T;
        }

        public static void UnloadUnusedAssets() { loaded.Clear(); }

        static GameObject Parse(string[] lines)
        {
            var stack = new List<GameObject>();
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var go = new GameObject(words[0].TrimStart('!'), false) { activeSelf = !words[0].StartsWith("!") };
                foreach (string type in words.Skip(1).Where(w => !w.StartsWith("onClick=")))
                    go.AddComponent(FindType(type));
                foreach (string method in words.Where(w => w.StartsWith("onClick=")).Select(w => w.Substring(8)))
                    go.GetComponent<UIButton>().onClick.Add(new EventDelegate(stack[0].GetComponents<MonoBehaviour>().First(c => c.GetType().GetMethod(method) != null), method));
                if (depth > 0) go.transform.SetParent(stack[depth - 1].transform);
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
            }
            return stack[0];
        }

        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out var type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null)
                    ?? throw new ArgumentException("no component type " + name);
                types[name] = type;
            }
            return type;
        }
    }

    // A plain path or file:// reads the file; http:// does a GET at once.
    public class WWW
    {
        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();
        public byte[] bytes = new byte[0];
        public string error;
        /// <summary>
        /// Unity's WWW loads asynchronously and isDone starts false, but this stub finishes the
        /// request, blocking, inside the constructor, so isDone is always true.
        /// </summary>
        public bool isDone = true;
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://"))
                {
                    var response = http.GetAsync(url).Result;
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else
                    bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
        }
    }

    // A plain linear mapping around the camera.
    public class Camera : Behaviour
    {
        public float pixelsPerUnit = 10;
        static readonly Vector3 center = new Vector3(640, 360, 0);
        /// <summary>
        /// Ignores rotation and projection, unlike Unity, which projects through the camera; the
        /// screen centre is fixed at 640 by 360 whatever the screen size.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return (p - transform.position) * pixelsPerUnit + center; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return (p - center) * (1 / pixelsPerUnit) + transform.position; }
    }

    /// <summary>
    /// Only holds the two flags: unlike Unity, no physics runs on it here.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class AudioClip : Object
    {
        // Placeholder art has no samples: every clip lasts one second.
        public float length = 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public int priority = 128;
        float startTime = -1;

        /// <summary>
        /// Worked out from Time.time instead of real playback: a one-second clip played at time 2
        /// reads as playing until time 3, or for good when loop is set.
        /// </summary>
        public bool isPlaying { get { return startTime >= 0 && clip != null && (loop || Time.time - startTime < clip.length); } }
        public void Play() { startTime = Time.time; }
        public void Stop() { startTime = -1; }

        internal override string Show() { return isPlaying && AudioListener.volume > 0 ? "♪" + clip.name : null; }
    }
}
