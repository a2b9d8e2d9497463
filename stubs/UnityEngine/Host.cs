// Stand-in for the Unity engine's player loop and its static services (Time, Input, Debug,
// Resources, PlayerPrefs). Host advances game time frame by frame; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>The frame driver that the player program runs in place of the engine.</summary>
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly this long here, and FixedUpdate runs once per frame, whereas
        /// Unity's deltaTime follows real time and its fixed step may run zero or several times a
        /// frame.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        private static readonly List<Func<float, bool>> tweens = new List<Func<float, bool>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static AsyncOperation loading;

        private class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Runs one frame: Start, FixedUpdate and physics, Update, invokes, coroutines,
        /// tweens, the UI, a pending scene switch, then due destroys.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            for (int pass = 0; pass < 10 && Behaviours().Where(b => !b.started).ToList() is var fresh && fresh.Count > 0; pass++)
                foreach (var b in fresh) { b.started = true; Call(b, "Start", null); }
            foreach (var b in Behaviours()) Call(b, "FixedUpdate", null);
            Physics.Step(FrameTime);
            foreach (var b in Behaviours()) Call(b, "Update", null);
            foreach (var inv in invokes.ToList())
            {
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (inv.time > Time.time + 1e-4f) continue;
                if (inv.repeat >= 0) inv.time += inv.repeat; else invokes.Remove(inv);
                Call(inv.owner, inv.method, null);
            }
            foreach (var r in routines.ToList())
                try { if (!r.owner || !r.routine.MoveNext()) routines.Remove(r); }
                catch (Exception e) { routines.Remove(r); Debug.LogError(e); }
            foreach (var t in tweens.ToList())
                try { if (t(FrameTime)) tweens.Remove(t); }
                catch (Exception e) { tweens.Remove(t); Debug.LogError(e); }
            FairyGUI.Stage.Update();
            if (loading != null && loading.Step()) loading = null;
            foreach (var d in destroys.ToList())
                if (d.time <= Time.time + 1e-4f) { destroys.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }

        /// <summary>Runs an action and logs what it throws, as the engine does with scripts.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogError(e); }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        /// <summary>Destroys the roots not kept by DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (var g in roots.Where(g => !g.keep).ToList()) DestroyNow(g);
            scenes[name]();
            Debug.Log("scene " + name + " loaded");
        }

        public static void Quit()
        {
            foreach (var b in Behaviours()) Call(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>A tween step: given the frame time, returns true when it is done.</summary>
        public static void AddTween(Func<float, bool> step) => tweens.Add(step);

        public static IEnumerable<GameObject> AllObjects() => roots.ToList().SelectMany(r => r.SelfAndDescendants());

        internal static List<MonoBehaviour> Behaviours() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
                .OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();

        internal static void Schedule(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((owner, routine));
            return new Coroutine();
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake", null);
        }

        internal static void Wake(GameObject go)
        {
            foreach (var g in go.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToList()) Awake(c);
        }

        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (var c in go.components.ToList().OfType<MonoBehaviour>())
                if (!c.destroyed) Call(c, method, arg == null ? null : new[] { arg });
        }

        internal static void SendAll(GameObject go, string method)
        {
            foreach (var g in go.SelfAndDescendants().ToList()) Send(g, method, null);
        }

        /// <summary>Calls a method by name, private ones too, as the engine's messages do.</summary>
        internal static object Call(object target, string name, object[] args)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= (args?.Length ?? 0));
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static void DestroyLater(Object obj, float t) => destroys.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                // Destroying sends OnDisable but never OnDestroy, which Unity calls on each
                // destroyed script.
                if (go.activeInHierarchy) SendAll(go, "OnDisable");
                foreach (var g in go.SelfAndDescendants().ToList())
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour && c.gameObject.activeInHierarchy) Call(c, "OnDisable", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = Host.FrameTime;
        public static float fixedDeltaTime = Host.FrameTime;
    }

    public static class Debug
    {
        /// <summary>
        /// All log levels go to standard error, with a prefix for warnings and errors, instead of
        /// Unity's console.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    /// <summary>
    /// Only letter keys exist and their numbers differ from Unity's, where A is 97, so stored key
    /// numbers don't carry over.
    /// </summary>
    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static bool held, pressed, released;
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 is tracked; buttons 1 and 2 always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;

        /// <summary>The player's finger: a key down for the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        /// <summary>The player's finger: pointer at a screen point, held or not, for the next frame.</summary>
        public static void SetPointer(Vector3 screenPoint, bool isHeld)
        {
            mousePosition = screenPoint;
            pressed |= isHeld && !held;
            released |= !isHeld && held;
            held = isHeld;
        }

        internal static void EndFrame()
        {
            down.Clear();
            pressed = released = false;
        }
    }

    public class TextAsset : Object
    {
        public readonly string text;
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Makes a GameObject a prefab asset under a path, out of the scene.</summary>
        public static GameObject Register(string path, GameObject prefab)
        {
            Host.roots.Remove(prefab);
            prefab.asset = true;
            return prefabs[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>A registered prefab, else the text of Resources/path.json or .xml beside the
        /// assembly, else a blank placeholder named after the path.</summary>
        private static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // An AudioClip that isn't registered comes back as a silent clip of length 0, and any
            // other unknown path as a blank GameObject, where Unity returns null for a missing
            // resource.
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            foreach (var ext in new[] { ".json", ".xml" })
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = name };
            }
            var go = new GameObject(name);
            Host.roots.Remove(go);
            go.asset = true;
            return go;
        }
    }

    /// <summary>Kept in memory; read from the JSON file named by env GAME_PREFS (default
    /// prefs.json) at first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string File => Environment.GetEnvironmentVariable("GAME_PREFS") is { Length: > 0 } f ? f : "prefs.json";

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (var p in JsonDocument.Parse(System.IO.File.ReadAllText(File)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                            : p.Value.TryGetInt32(out var i) && !p.Value.GetRawText().Contains('.') ? i : (object)p.Value.GetSingle();
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) ? v is float f ? f : v is int i ? i : defaultValue : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Unlike Unity, which keeps prefs in a platform store, this rewrites the whole table as
        /// JSON; floats always get a decimal point so they load back as floats (3f is written 3.0),
        /// and non-finite floats become 0.0.
        /// </summary>
        public static void Save()
        {
            var sb = new StringBuilder("{\n");
            foreach (var kv in Values)
            {
                string v = kv.Value switch
                {
                    string s => JsonSerializer.Serialize(s),
                    float f => float.IsFinite(f) ? f.ToString("0.0######", System.Globalization.CultureInfo.InvariantCulture) : "0.0",
                    _ => kv.Value.ToString()
                };
                sb.Append("  ").Append(JsonSerializer.Serialize(kv.Key)).Append(": ").Append(v).Append(",\n");
            }
            System.IO.File.WriteAllText(File, sb.ToString().TrimEnd(',', '\n') + "\n}\n");
        }
    }
}
