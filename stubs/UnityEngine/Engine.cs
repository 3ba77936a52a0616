// Stand-in for Unity's player loop and for the screen, touch and keys: it runs simulated frames and reads console commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool holdAwake;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool focusSent;

        // Destroys every scene object (OnDestroy runs), so a new scene can be built.
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(go);
            behaviours.Clear();
            focusSent = false;
            Application.quitRequested = false;
        }

        internal static void Awake(Component c)
        {
            if (holdAwake || !(c is MonoBehaviour mb) || mb.awakened || mb.destroyed) return;
            // Unlike Unity, no OnEnable follows Awake, and nothing here ever sends OnEnable or
            // OnDisable.
            mb.awakened = true;
            behaviours.Add(mb);
            Call(mb, "Awake", null);
        }

        // Awake for every component of an object that is now active in the scene, and of its children.
        internal static void AwakeTree(GameObject go)
        {
            if (holdAwake || !go.inScene || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) Awake(c);
            foreach (var child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out var m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            return m;
        }

        // Calls a method by name with no or one argument; an exception is logged, as Unity does, and the frame goes on.
        internal static bool Call(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            // A string argument is parsed into a bool parameter, so console text such as "true"
            // reaches a method taking a bool; Unity's SendMessage does no such conversion.
            object arg = ps.Length == 0 ? null : value is string s && ps[0].ParameterType == typeof(bool) ? bool.Parse(s) : value;
            try
            {
                m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            return true;
        }

        static List<MonoBehaviour> Live()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.Where(b => b.isActiveAndEnabled).ToList();
        }

        // One frame: Starts, Updates, due Invokes, LateUpdates.
        public static void Frame()
        {
            // Each frame advances the clocks by a fixed step of 1/targetFrameRate seconds, or 1/60
            // when none is set (targetFrameRate 30 gives about 0.0333). So realtimeSinceStartup
            // follows simulated time, not the wall clock as Unity's does.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.deltaTime;
            foreach (var b in Live())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            if (!focusSent)
            {
                focusSent = true;
                Broadcast("OnApplicationFocus", true);
            }
            foreach (var b in Live())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update", null);
            foreach (var b in behaviours.ToList())
            {
                if (!b.isActiveAndEnabled)
                {
                    b.invokes.Clear();
                    continue;
                }
                foreach (var due in b.invokes.Where(i => i.Key <= Time.time).ToList())
                {
                    b.invokes.Remove(due);
                    if (b.isActiveAndEnabled) Call(b, due.Value, null);
                }
            }
            foreach (var b in Live())
                if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate", null);
            keysDown.Clear();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !Application.quitRequested; t += Time.deltaTime > 0 ? Time.deltaTime : 1f / 60)
                Frame();
        }

        public static void Broadcast(string method, object value)
        {
            foreach (var b in Live()) Call(b, method, value);
        }

        // The newest active object of that name.
        public static GameObject Newest(string name)
        {
            for (int i = objects.Count - 1; i >= 0; i--)
                if (objects[i].name == name && objects[i].activeInHierarchy) return objects[i];
            return null;
        }

        // Reads commands until quit or the end of input.
        public static void RunConsole(TextReader input, TextWriter output)
        {
            string line;
            while (!Application.quitRequested && (line = input.ReadLine()) != null)
            {
                var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                GameObject go = w.Length > 1 ? Newest(w[1]) : null;
                switch (w[0])
                {
                    case "quit":
                        Application.Quit();
                        break;
                    case "wait" when w.Length == 2 && float.TryParse(w[1], out float s):
                        Run(s);
                        break;
                    case "show":
                        foreach (var root in objects.Where(o => o.transform.parent == null).ToList()) Show(root, output);
                        break;
                    case "focus" when w.Length == 2 && bool.TryParse(w[1], out bool f):
                        Broadcast("OnApplicationFocus", f);
                        break;
                    case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode k):
                        keysDown.Add(k);
                        Frame();
                        break;
                    case "click" when go != null:
                        go.SendMessage("OnClick");
                        break;
                    case "press" when go != null:
                    case "release" when go != null:
                        go.SendMessage("OnPress", w[0] == "press");
                        break;
                    case "send" when go != null && w.Length >= 3:
                        go.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                        break;
                    default:
                        output.WriteLine(go == null && w.Length > 1 && new[] { "click", "press", "release", "send" }.Contains(w[0])
                            ? "no active object named " + w[1] : "unknown command: " + line.Trim());
                        break;
                }
            }
            Broadcast("OnApplicationQuit", null);
        }

        static void Show(GameObject go, TextWriter output)
        {
            if (!go.activeInHierarchy) return;
            var parts = go.components.Select(c => c.Show()).Where(s => !string.IsNullOrEmpty(s)).ToList();
            if (parts.Count > 0) output.WriteLine(go.name + ": " + string.Join(" ", parts).Replace("\n", "\\n"));
            foreach (var child in go.transform.children.ToList()) Show(child.gameObject, output);
        }
    }
}
