// Plain stand-in of the Unity engine (not the real engine): GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PrimitiveType { Cube }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new();
        internal bool ddol;
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.p == null || transform.p.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            EngineHost.all.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
            g.AddComponent<MeshRenderer>();
            g.AddComponent<BoxCollider>();
            return g;
        }

        public void SetActive(bool v) { if (activeSelf != v) { activeSelf = v; SyncTree(); } }
        internal void SyncTree()
        {
            foreach (var c in comps.ToArray()) (c as MonoBehaviour)?.Sync();
            foreach (var k in transform.kids.ToArray()) k.gameObject.SyncTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (!comps.Any(r.t.IsInstanceOfType)) AddComponent(r.t);
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            comps.Add(c);
            Serial.Fill(c, 0);
            if (EngineHost.building) EngineHost.built.Add(c);
            if (c is MonoBehaviour m) { EngineHost.mbs.Add(m); m.held = EngineHost.building; m.Sync(); }
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
        void Collect<T>(List<T> l, bool all)
        {
            if (!all && !activeInHierarchy) return;
            l.AddRange(comps.OfType<T>());
            foreach (var k in transform.kids) k.gameObject.Collect(l, all);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.p)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        /// <summary>
        /// A message that no component handles is silently ignored in this stub, whereas Unity's
        /// default SendMessage logs an error when no receiver is found.
        /// </summary>
        public void SendMessage(string n, object arg = null)
        {
            foreach (var m in comps.OfType<MonoBehaviour>().ToArray()) m.Call(n, arg);
        }
    }
}
