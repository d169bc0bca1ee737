// Stand-in for Unity's engine (UnityEngine): the object model. Not Unity; runs the scripts headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Object identity with Unity's rule that destroyed equals null, the GameObject and Component
    /// hierarchy, and lookups over World.objects. Creating a GameObject or adding a component hands
    /// it to World, which runs the lifecycle calls.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        internal bool isAsset;
        /// <summary>The run of the game (see Headless.Reset) the object was made in.</summary>
        internal readonly int generation = World.generation;
        public virtual string name { get; set; } = "";

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed;
            bool bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o == null); }
        public override bool Equals(object o) { return o is Object obj ? this == obj : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object o) { World.Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { World.Destroy(o, t); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // The root of the object's tree is marked even when this is called on a child, whereas
            // Unity applies this only to root objects and warns for a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t)
        {
            Object[] all = FindObjectsOfType(t);
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        /// <summary>Newest objects first, as Unity hands them out.</summary>
        public static Object[] FindObjectsOfType(Type t)
        {
            var list = new List<Object>();
            GameObject[] all = World.objects.ToArray();
            Array.Reverse(all);
            foreach (GameObject go in all)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (t.IsAssignableFrom(typeof(GameObject))) list.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && t.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public static Object Instantiate(Object o) { return World.Clone(o); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The type is ignored, so adding a component with this attribute adds nothing else, while
    /// Unity also adds the required component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string s) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            World.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            World.ActivationChanged(this, before);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t)
        {
            foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var l = new List<T>();
            Collect(transform, l);
            return l.Count > 0 ? l[0] : default(T);
        }
        static void Collect<T>(Transform t, List<T> l)
        {
            if (!t.gameObject.activeInHierarchy) return;
            l.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform c in t.children.ToArray()) Collect(c, l);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            World.ComponentAdded(c);
            return c;
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                if (World.Call(c, method, value)) found = true;
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in World.objects)
                    if (!go.destroyed && go.transform.parent == null && go.activeInHierarchy && go.name == parts[0])
                    {
                        Transform t = go.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in World.objects)
                if (!go.destroyed && go.activeInHierarchy && go.name == name) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag gives null in this stub, where Unity throws for a tag that is not
            // defined; any string is accepted as a tag.
            return World.objects.Find(go => !go.destroyed && go.activeInHierarchy && go.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        /// <summary>A component's name is its object's.</summary>
        public override string name { get { return gameObject == null ? "" : gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string method, object value, SendMessageOptions options) { gameObject.SendMessage(method, value, options); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, enableCalled;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                World.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }
}
