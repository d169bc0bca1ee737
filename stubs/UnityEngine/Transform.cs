// Stand-in for Unity's engine (UnityEngine): Transform, a parent/child tree with positions and scale
// (local euler angles are kept but do not turn child positions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A parent/child tree whose world position is the parent's position plus the local offset
    /// scaled by the parents' scales.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTf;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTf; }
            set { SetParent(value); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            bool before = gameObject.activeInHierarchy;
            if (parentTf != null) parentTf.children.Remove(this);
            parentTf = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = pos;
            World.ActivationChanged(gameObject, before);
        }
        public Transform root { get { return parentTf == null ? this : parentTf.root; } }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Transform FindChild(string path) { return Find(path); }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => !c.destroyed && c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 lossyScale { get { return parentTf == null ? localScale : Vector3.Scale(parentTf.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return parentTf == null ? localPosition : parentTf.position + Vector3.Scale(parentTf.lossyScale, localPosition); }
            set
            {
                if (parentTf == null) { localPosition = value; return; }
                Vector3 s = parentTf.lossyScale, d = value - parentTf.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public void Translate(Vector3 v) { localPosition += v; }
        /// <summary>
        /// The space argument is ignored, so the move is always in world units, Space.Self
        /// included.
        /// </summary>
        public void Translate(Vector3 v, Space space) { position += v; }
    }
}
