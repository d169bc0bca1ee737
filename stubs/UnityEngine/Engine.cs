// Stand-in for Unity's engine (UnityEngine): Time, Input, Camera, Application, Resources,
// PlayerPrefs (kept in a file), Debug, SystemInfo and the asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1f;
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static bool mouseDown, mouseUp;
        public static bool GetKeyDown(string key) { return keysDown.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int i) { return touches[i]; }
        internal static void EndFrame() { keysDown.Clear(); touches.Clear(); mouseDown = mouseUp = false; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    /// <summary>An orthographic camera over a fixed screen: size 3.6 world units high, centred on its position.</summary>
    public class Camera : Behaviour
    {
        const float orthographicSize = 3.6f;
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c;
                return null;
            }
        }
        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x * 2f - 1f) * HalfWidth, c.y + (v.y * 2f - 1f) * orthographicSize, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / HalfWidth * 0.5f + 0.5f, (w.y - c.y) / orthographicSize * 0.5f + 0.5f, w.z);
        }
    }

    public enum SystemLanguage { English, Korean, Unknown }
    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        public static int loadedLevel;
        internal static string loadedLevelName = "";
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>From the setting UNITY_SYSTEM_LANGUAGE (English when unset).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                return Enum.TryParse(s, true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }
        /// <summary>From the setting UNITY_PERSISTENT_DATA_PATH (a folder in the user's home when unset).</summary>
        public static string persistentDataPath
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(s)) s = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tapbattle-save");
                return s;
            }
        }
        public static void LoadLevel(string name) { World.pendingLevel = name; World.pendingAdditive = false; }
        public static void LoadLevel(int index) { LoadLevel(Headless.SceneName(index)); }
        public static void LoadLevelAdditive(string name)
        {
            if (World.pendingLevel != null) { World.LoadNow(name, true); return; }
            World.pendingLevel = name; World.pendingAdditive = true;
        }
        public static void OpenURL(string url) { Headless.Record("OpenURL " + url); }
        public static void Quit() { Headless.Record("Quit"); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "headless-device"; } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Headless.Log(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Headless.Error(message.ToString()); }
        public static void LogException(Exception e) { Headless.Error(e.ToString()); }
    }

    public class TextAsset : Object
    {
        public string text;
    }
    public class Font : Object { }
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>Plays nothing aloud: a clip counts as playing for its length, or until stopped when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        float startedAt;
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }
        public void Play() { playing = true; startedAt = Time.time; Headless.Record("play " + (clip ? clip.name : "")); }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }

    /// <summary>Legacy animation: records what was played.</summary>
    public class Animation : Behaviour
    {
        public string playing;
        public bool Play() { playing = "default"; return true; }
        public bool Play(string clip) { playing = clip; return true; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>A TextAsset from Resources/&lt;path&gt;.txt beside the binaries, or what the host registered.</summary>
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object o)) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            return null;
        }
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Kept in prefs.txt under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = FilePath;
                    if (File.Exists(loadedFrom))
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }
        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var lines = new List<string>();
            foreach (var kv in values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }
        static void Put(string key, string value) { Values[key] = value; Write(); }

        public static void SetInt(string key, int value) { Put(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Put(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Put(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def)
        {
            return Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : def;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float def)
        {
            return Values.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : def;
        }
        public static string GetString(string key) { return Values.TryGetValue(key, out string s) ? s : ""; }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
    }
}
