// Plain stand-in of the Unity engine (not the real engine): Transform (no scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform p;
        internal List<Transform> kids = new();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;

        public Vector3 position
        {
            get => p == null ? lp : p.position + p.rotation * lp;
            set => lp = p == null ? value : p.rotation.Inv * (value - p.position);
        }
        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set => lr = (p == null ? value : p.rotation.Inv * value).Norm;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Transform parent { get => p; set => SetParent(value); }
        public int childCount => kids.Count;
        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException, where Unity throws
        /// a UnityException.
        /// </summary>
        public Transform GetChild(int i) => kids[i];
        public void LookAt(Transform t) => LookAt(t.position);
        public void LookAt(Vector3 w) => rotation = Quaternion.LookRotation(w - position);

        public void SetParent(Transform t)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            p?.kids.Remove(this);
            p = t;
            t?.kids.Add(this);
            position = pos; rotation = rot;
            gameObject.SyncTree();
        }
    }
}
