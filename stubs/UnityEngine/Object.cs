// Plain stand-in of the Unity engine (not the real engine): objects, components, behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal virtual bool alive => !destroyed;
        public virtual string name { get; set; }
        public static implicit operator bool(Object o) => (object)o != null && o.alive;
        public static bool operator ==(Object a, Object b) => (object)a == null ? !b : (object)b == null ? !a : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public static void Destroy(Object o) => EngineHost.kill.Add(o);
        /// <summary>
        /// The stub marks the topmost ancestor of a child; Unity applies this only to root objects
        /// and warns when it is given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { var t = ((o as Component)?.gameObject ?? (GameObject)o).transform; while (t.p != null) t = t.p; t.gameObject.ddol = true; }
        public static T FindObjectOfType<T>() where T : Object => EngineHost.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool alive => !destroyed && (object)gameObject != null;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool en = true;
        public bool enabled { get => en; set { if (en == value) return; en = value; (this as MonoBehaviour)?.Sync(); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool held, awoken, on, started;
        internal List<Coroutine> cos = new();
        static readonly Dictionary<(Type, string), MethodInfo> cache = new();

        internal void Call(string n, object arg = null)
        {
            var t = GetType();
            if (!cache.TryGetValue((t, n), out var m))
            {
                for (var b = t; m == null && b != null; b = b.BaseType)
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == n && x.GetParameters().Length <= 1);
                cache[(t, n)] = m;
            }
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal void Sync()
        {
            if (held || !alive) return;
            if (!awoken && gameObject.activeInHierarchy) { awoken = true; Call("Awake"); }
            bool live = awoken && enabled && alive && gameObject.activeInHierarchy;
            if (live != on) { on = live; Call(live ? "OnEnable" : "OnDisable"); }
            if (!gameObject.activeInHierarchy) cos.Clear();
        }

        internal void Off()
        {
            if (on) { on = false; Call("OnDisable"); }
            cos.Clear();
        }

        internal void Run(bool inv)
        {
            foreach (var c in cos.ToArray())
                if (c.inv == inv && c.frame < EngineHost.frame && Time.t >= c.until - 1e-5 && cos.Contains(c) && !c.Step()) cos.Remove(c);
        }

        public Coroutine StartCoroutine(IEnumerator e) => Begin(e, false);
        Coroutine Begin(IEnumerator e, bool inv) { var c = new Coroutine { e = e, inv = inv }; if (c.Step()) cos.Add(c); return c; }
        public void StopCoroutine(Coroutine c) => cos.Remove(c);
        public void Invoke(string n, float s) => Begin(Later(n, s), true).name = n;
        public void CancelInvoke(string n) => cos.RemoveAll(c => c.name == n);
        IEnumerator Later(string n, float s) { yield return new WaitForSeconds(s); Call(n); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator e;
        internal bool inv;
        internal string name;
        internal int frame;
        internal double until;
        internal bool Step()
        {
            if (!e.MoveNext()) return false;
            frame = EngineHost.frame;
            // Any other yielded value, including another coroutine, waits just one frame; Unity
            // waits for a yielded coroutine to finish.
            until = e.Current is WaitForSeconds w ? Time.t + w.s : 0;
            return true;
        }
    }

    public sealed class WaitForSeconds { internal float s; public WaitForSeconds(float seconds) => s = seconds; }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string item) { } }
    public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { internal Type t; public RequireComponent(Type t) => this.t = t; }
}
