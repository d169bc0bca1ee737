// Not part of Unity's API: the one host-facing class of the engine stand-in, used by example/ and
// tests/ only. Registers scenes and assets, loads a scene, steps frames, feeds input, resets the world.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Headless
    {
        internal class Scene
        {
            internal string name;
            internal int index;
            internal Action build;
        }

        static readonly List<Scene> scenes = new List<Scene>();
        /// <summary>What Application.OpenURL / Quit and the stand-ins did, in order.</summary>
        public static readonly List<string> Records = new List<string>();
        /// <summary>Errors and exceptions the scripts raised (Unity logs them and goes on).</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Where Debug.Log and scene loads are printed; null keeps quiet.</summary>
        public static Action<string> Output;

        public static void RegisterScene(string name, int index, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add(new Scene { name = name, index = index, build = build });
        }
        internal static Scene FindScene(string name) { return scenes.Find(s => s.name == name); }
        internal static string SceneName(int index) { return scenes.Find(s => s.index == index)?.name; }

        /// <summary>Builds an asset (prefab) that lives outside the world until instantiated.</summary>
        public static GameObject MakeAsset(Func<GameObject> make)
        {
            World.makingAsset = true;
            try { return make(); }
            finally { World.makingAsset = false; }
        }
        /// <summary>Makes Resources.Load(path) return the object (a prefab or an AudioClip).</summary>
        public static void RegisterAsset(string path, Object asset) { Resources.assets[path] = asset; }

        /// <summary>Loads a scene at once, as the first scene or Application.LoadLevel would.</summary>
        public static void LoadScene(string name) { World.LoadNow(name, false); }
        public static string LoadedScene { get { return Application.loadedLevelName; } }

        /// <summary>Runs n frames of dt seconds each (real time; Time.timeScale scales it).</summary>
        public static void Step(int n = 1, float dt = 1f / 30f)
        {
            for (int i = 0; i < n; i++) World.Frame(dt);
        }
        /// <summary>Runs frames until the given number of seconds of real time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f) { Step((int)Math.Ceiling(seconds / dt - 1e-4), dt); }

        /// <summary>Input for the next frame.</summary>
        public static void PressKey(string key) { Input.keysDown.Add(key); }
        public static void Click() { Input.mouseDown = Input.mouseUp = true; }
        public static void Touch(Vector2 screen) { Input.touches.Add(new Touch { position = screen, phase = TouchPhase.Began }); }

        public static void Seed(int seed) { Random.rng = new System.Random(seed); }

        /// <summary>
        /// Empties the world, time and records between runs, and the stand-ins' static events, as a
        /// new run of the program would have them.
        /// </summary>
        public static void Reset()
        {
            World.Reset();
            foreach (Type t in typeof(Headless).Assembly.GetTypes())
                if (t != typeof(Headless) && !t.ContainsGenericParameters)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.EndFrame();
            Records.Clear();
            Errors.Clear();
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
        }

        internal static void Record(string what) { Records.Add(what); Log("[" + what + "]"); }
        internal static void Log(string line) { Output?.Invoke(line); }
        internal static void Error(string line) { Errors.Add(line); Output?.Invoke("ERROR " + line); }

        /// <summary>All active objects, for printing what the screen shows.</summary>
        public static GameObject[] Objects { get { return World.objects.FindAll(g => g.activeInHierarchy).ToArray(); } }
    }
}
