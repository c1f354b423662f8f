// Plain stand-in of the Unity engine (not the real engine): the host loop, time, scenes, input, prefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime = 0.02f;
        internal static int frame;
        internal static bool building;
        internal static string pending;
        internal static List<GameObject> all = new();
        internal static List<MonoBehaviour> mbs = new();
        internal static List<Component> built = new();
        internal static List<Object> kill = new();
        internal static List<AsyncOperation> ops = new();
        static readonly Dictionary<string, Action> scenes = new();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static List<GameObject> Roots => all.Where(g => g.transform.p == null).ToList();

        public static void LoadScene(string name)
        {
            var build = scenes[name];
            foreach (var g in Roots) if (!g.ddol) Kill(g);
            built.Clear();
            building = true;
            try { build(); } finally { building = false; }
            var cs = built.ToArray();
            foreach (var c in cs) Serial.Fill(c, 0);
            foreach (var c in cs) if (c is MonoBehaviour m) m.held = false;
            foreach (var c in cs) (c as MonoBehaviour)?.Sync();
        }

        public static void Frame()
        {
            frame++;
            Time.t += Time.deltaTime;
            var ms = mbs.ToArray();
            foreach (var m in ms) if (m.on && !m.started) { m.started = true; m.Call("Start"); }
            foreach (var m in ms) if (m.on && m.started) m.Call("Update");
            foreach (var m in ms) m.Run(false);
            foreach (var m in ms) m.Run(true);
            foreach (var m in ms) if (m.on && m.started) m.Call("LateUpdate");
            foreach (var o in kill.ToArray())
                if (o is GameObject g) Kill(g);
                else if (o is Component c && !c.destroyed) { (c as MonoBehaviour)?.Off(); c.destroyed = true; c.gameObject.comps.Remove(c); }
            kill.Clear();
            if (pending != null) { var n = pending; pending = null; LoadScene(n); }
            foreach (var a in ops.ToArray()) if (++a.n == 10) { ops.Remove(a); LoadScene(a.scene); }
            Input.down = Input.up = false;
            mbs.RemoveAll(m => m.destroyed);
        }

        public static void Run(float seconds) { for (double e = 0; e < seconds - 1e-5; e += FrameTime) Frame(); }

        internal static void Kill(GameObject g, bool quiet = false)
        {
            if (g.destroyed) return;
            var gs = new List<GameObject>();
            void Add(GameObject o) { gs.Add(o); foreach (var k in o.transform.kids) Add(k.gameObject); }
            Add(g);
            foreach (var o in gs) foreach (var m in o.comps.OfType<MonoBehaviour>().ToArray()) if (quiet) m.cos.Clear(); else { m.Off(); m.Call("OnDestroy"); }
            foreach (var o in gs) { o.destroyed = true; o.comps.ForEach(c => c.destroyed = true); all.Remove(o); }
            g.transform.p?.kids.Remove(g.transform);
        }

        public static void Reset()
        {
            foreach (var g in Roots) Kill(g, true);
            mbs.Clear(); kill.Clear(); ops.Clear(); built.Clear(); pending = null; building = false;
            Time.timeScale = 1; Time.t = 0;
            Input.down = Input.up = Input.held = false; Input.mousePosition = Vector3.zero; Input.SetTouches();
            RenderSettings.skybox = null; RenderSettings.ambientSkyColor = default;
        }

        /// <summary>
        /// The path is matched from a root downward, so a bare name finds only a root object, and
        /// inactive objects are found too; Unity's GameObject.Find looks for a bare name anywhere
        /// in the hierarchy and returns only active objects.
        /// </summary>
        public static GameObject Find(string path)
        {
            var p = path.Split('/');
            GameObject F(Transform t, int i) => t.name != p[i] ? null : i == p.Length - 1 ? t.gameObject : t.kids.Select(k => F(k, i + 1)).FirstOrDefault(r => r != null);
            return Roots.Select(r => F(r.transform, 0)).FirstOrDefault(r => r != null);
        }

        // As the physics engine would: only between active objects with enabled colliders; a trigger needs one trigger among them.
        static bool Touching(GameObject target, Collider other) => target.activeInHierarchy && other.enabled && other.gameObject.activeInHierarchy;
        public static void Trigger(GameObject target, Collider other)
        {
            if (Touching(target, other) && (other.isTrigger || target.GetComponents<Collider>().Any(c => c.enabled && c.isTrigger)))
                target.SendMessage("OnTriggerEnter", other);
        }
        public static void Collide(GameObject target, Collider other)
        {
            if (Touching(target, other))
                target.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = other } } });
        }
        public static void Quit() { foreach (var m in mbs.ToArray()) if (!m.destroyed) m.Call("OnApplicationQuit"); }
    }

    static class Serial
    {
        internal static void Fill(object o, int depth)
        {
            if (depth > 10) return;
            for (var t = o.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    var v = f.GetValue(o);
                    if (v == null && (v = New(f.FieldType)) != null) f.SetValue(o, v);
                    if (v is IList l && !(v is Array a && a.Rank > 1))
                    {
                        var et = v.GetType().IsArray ? v.GetType().GetElementType() : v.GetType().GetGenericArguments()[0];
                        if (Custom(et)) for (int i = 0; i < l.Count; i++) Fill(l[i] ??= New(et), depth + 1);
                    }
                    else if (v != null && Custom(v.GetType())) Fill(v, depth + 1);
                }
        }

        static bool Custom(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.");

        static object New(Type t) =>
            t == typeof(string) ? "" :
            t.IsArray ? (t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null) :
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t) :
            !Custom(t) ? null :
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) :
            RuntimeHelpers.GetUninitializedObject(t);
    }

    public static class Time
    {
        internal static double t;
        public static float timeScale = 1;
        /// <summary>
        /// Every frame advances by the same fixed step scaled by timeScale; Unity measures the real
        /// time each frame took.
        /// </summary>
        public static float deltaTime => EngineHost.FrameTime * timeScale;
        public static float time => (float)t;
    }

    public class AsyncOperation
    {
        internal int n;
        internal string scene;
        /// <summary>
        /// Progress rises by a tenth each frame, and the scene loads when the count reaches ten; in
        /// Unity, progress follows the actual load.
        /// </summary>
        public float progress => n < 10 ? n / 10f : 1;
    }

    public struct Touch { public Vector2 position { get; set; } public Vector2 deltaPosition { get; set; } }

    public static class Input
    {
        internal static bool down, up, held;
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button (0) is simulated, so any other button always reads false; Unity
        /// reports every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int i) => touches[i];
        public static void Press(Vector3 position) { mousePosition = position; down = held = true; }
        public static void Release(Vector3 position) { mousePosition = position; up = true; held = false; }
        public static void SetTouches(params Touch[] t) => touches = t;
    }

    public static class PlayerPrefs
    {
        static string path = "PlayerPrefs.txt";
        static Dictionary<string, int> d;
        public static string FilePath { get => path; set { path = value; d = null; } }
        static Dictionary<string, int> D => d ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(a => a[0], a => int.Parse(a[1])) : new();
        public static bool HasKey(string k) => D.ContainsKey(k);
        public static int GetInt(string k) => D.TryGetValue(k, out var v) ? v : 0;
        public static void SetInt(string k, int v) => D[k] = v;
        public static void DeleteAll() { D.Clear(); File.Delete(path); }
        /// <summary>
        /// Values reach the file only through this call; Unity also writes preferences to disk when
        /// the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(path, D.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static void CaptureScreenshot(string path, int superSize)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            // Writes the same fixed bytes whatever the scene shows and ignores superSize; Unity
            // captures the rendered frame.
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4//8/AAX+Av4zEpUUAAAAAElFTkSuQmCC"));
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub; Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.pending = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var a = new AsyncOperation { scene = sceneName };
            EngineHost.ops.Add(a);
            return a;
        }
    }
}
