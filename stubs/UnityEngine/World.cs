// Stand-in for Unity's engine (UnityEngine): the frame loop, lifecycle calls, coroutines, Invoke,
// Destroy, Instantiate and level loading, in the order Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float at;
    }

    internal static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<Object> toDestroy = new List<Object>();
        static List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        internal static int suspended;
        internal static bool makingAsset, inEndOfFrame, inFrame;
        internal static int frameCount, generation;
        internal static string pendingLevel;
        internal static bool pendingAdditive;
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        internal static void Register(GameObject go)
        {
            if (makingAsset) go.isAsset = true;
            else objects.Add(go);
        }

        internal static void Reset()
        {
            suspended = 0;
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); timedDestroy.Clear();
            suspended = 0; pendingLevel = null; frameCount = 0; inEndOfFrame = inFrame = false;
            generation++;
        }

        // ---------- reflection ----------
        internal static MethodInfo FindMethod(Type t, string name, bool withArg)
        {
            string key = t.FullName + ":" + name + ":" + withArg;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type ty = t; ty != null && found == null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
            {
                foreach (MethodInfo m in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length > 1) continue;
                    if (found == null || (m.GetParameters().Length == 1) == withArg) found = m;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static object Invoke(Component c, string name, object arg, out bool found)
        {
            MethodInfo m = FindMethod(c.GetType(), name, arg != null);
            found = m != null;
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Calls a message method; one that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            object r = Invoke(c, name, arg, out bool found);
            if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, name);
            return found;
        }

        // ---------- lifecycle ----------
        static IEnumerable<Behaviour> Behaviours(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed) yield return b;
        }

        internal static void Activate(GameObject go)
        {
            if (suspended > 0 || go.isAsset || go.destroyed || !go.activeInHierarchy) return;
            foreach (Behaviour b in Behaviours(go))
            {
                if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour) Call(b, "Awake"); }
                if (b.enabled && !b.enableCalled && !b.destroyed && go.activeInHierarchy) { b.enableCalled = true; Call(b, "OnEnable"); }
            }
            foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in Behaviours(go))
            {
                if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
                if (b is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.active) Deactivate(t.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool before)
        {
            if (suspended > 0 || go.isAsset || go.destroyed) return;
            bool after = go.activeInHierarchy;
            if (before == after) return;
            if (after) Activate(go); else Deactivate(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour) Activate(c.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended > 0 || b.gameObject.isAsset || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
        }

        internal static void AwakePass()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Activate(go);
        }

        // ---------- coroutines and Invoke ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner) c.done = true;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || co.done) { co.done = true; return; }
            object y = co.routine.Current;
            co.waitUntil = 0f; co.endOfFrame = false; co.waitFor = null;
            // A call from the host between frames counts as made during the next frame, as input is.
            int current = inFrame ? frameCount : frameCount + 1;
            co.resumeFrame = current + 1;
            // Any other yielded value, an IEnumerator included, just waits one frame; Unity would
            // run a yielded IEnumerator as a nested coroutine and wait for it.
            if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds - 0.0001f;
            else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.resumeFrame = inEndOfFrame ? current + 1 : current; }
            else if (y is Coroutine inner) co.waitFor = inner;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame || frameCount < co.resumeFrame) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Time.time < co.waitUntil || (co.waitFor != null && !co.waitFor.done)) continue;
                Advance(co);
            }
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time - 0.0001f });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (Time.time < i.at || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                if (!Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---------- destroy ----------
        internal static void Destroy(Object o, float t)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (t > 0f) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t - 0.0001f, o));
            else if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
                if (c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy");
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Behaviour b in Behaviours(go)) if (b.awoken) Call(b, "OnDestroy");
            foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
            go.destroyed = true;
            objects.Remove(go);
            invokes.RemoveAll(i => i.owner.gameObject == go);
            foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
        }

        // ---------- frame ----------
        internal static void Frame(float dt)
        {
            frameCount++;
            inFrame = true;
            // Delta time is not capped, whereas Unity clamps it to Time.maximumDeltaTime, so a
            // long dt passed to Step gives a larger jump here.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            var all = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) all.AddRange(Behaviours(go));
            foreach (Behaviour b in all)
                if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled && b is MonoBehaviour)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Only Start, Update and LateUpdate run each frame; FixedUpdate and OnGUI are never
            // called.
            foreach (Behaviour b in all) if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in all) if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunCoroutines(true);

            foreach (var kv in timedDestroy.ToArray())
                if (Time.time >= kv.Key) { timedDestroy.Remove(kv); Destroy(kv.Value, 0f); }
            FlushDestroys();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadNow(level, pendingAdditive);
            }
            Input.EndFrame();
            inFrame = false;
        }

        static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>What a loading scene destroys in Awake is gone before any Start runs.</summary>
        internal static void LoadNow(string level, bool additive)
        {
            Headless.Scene scene = Headless.FindScene(level);
            if (scene == null) { Debug.LogError("Level '" + level + "' couldn't be loaded because it is not registered."); return; }
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.keep) DestroyNow(go);
                Application.loadedLevel = scene.index;
                Application.loadedLevelName = scene.name;
            }
            Headless.Log("[scene] " + scene.name + (additive ? " (additive)" : ""));
            suspended++;
            try { scene.build(); }
            finally { suspended--; }
            AwakePass();
            if (!additive)
                foreach (GameObject go in objects.ToArray())
                    foreach (Behaviour b in Behaviours(go))
                        if (b is MonoBehaviour && go.activeInHierarchy) Call(b, "OnLevelWasLoaded", scene.index);
            FlushDestroys();
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object o)
        {
            if (o is Component comp)
            {
                var go = (GameObject)Clone(comp.gameObject);
                return go.GetComponent(comp.GetType());
            }
            if (!(o is GameObject src)) return o;
            var map = new Dictionary<Object, Object>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CopyTree(src, null, map);
                copy.name = src.name + "(Clone)";
                foreach (var kv in map) CopyFields(kv.Key, kv.Value, map);
                copy.transform.SetParent(null, false);
            }
            finally { suspended--; }
            Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
            }
            foreach (Transform t in src.transform.children) CopyTree(t.gameObject, go.transform, map);
            return go;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType);
        }

        // Unity's rule: primitives, strings, enums, structs, engine objects, [Serializable] classes,
        // and arrays and List<> of these. Any other field keeps the clone's own initial value.
        static bool Serializable(Type t)
        {
            // Multidimensional arrays and nested arrays or lists pass here, although Unity's
            // serializer skips them.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            // Every struct passes, while Unity serializes a custom struct only when it is marked
            // [Serializable].
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            return t.IsClass && t != typeof(object) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, MapValue(f.GetValue(from), map));
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy, whereas Unity's serializer gives a null field
            // of a [Serializable] class a fresh instance in the clone.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object uo) return map.TryGetValue(uo, out Object m) ? m : uo;
            if (v is Array arr)
            {
                Array n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(MapValue(arr.GetValue(i), map), i);
                return n;
            }
            Type ty = v.GetType();
            if (v is IList list && ty.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(ty);
                foreach (object e in list) n.Add(MapValue(e, map));
                return n;
            }
            if (ty.IsClass && ty.IsSerializable && !(v is Delegate) && !(v is MemberInfo))
            {
                object n = Activator.CreateInstance(ty, true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
