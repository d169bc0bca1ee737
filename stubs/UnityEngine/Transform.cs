// Stand-in for Unity's engine (UnityEngine): Transform, a parent/child tree with positions and scale
// (rotation is kept but does not turn child positions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTf;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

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
        public int childCount { get { return children.Count; } }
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
        public Quaternion rotation
        {
            get { return parentTf == null ? localRotation : Quaternion.Euler(parentTf.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parentTf == null ? value : Quaternion.Euler(value.eulerAngles - parentTf.eulerAngles); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public void Translate(Vector3 v) { localPosition += v; }
        public void Translate(Vector3 v, Space space) { position += v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 euler) { localRotation = Quaternion.Euler(localRotation.eulerAngles + euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }
}
