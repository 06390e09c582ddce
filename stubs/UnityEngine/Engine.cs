// Stand-in for the Unity player loop and its static services (Time, Input, PlayerPrefs, Application, Debug,
// Resources, Screen, AudioListener, RenderSettings), written here from the game's calls, not Unity's code.
// Engine is this stand-in's own: it holds the scene's objects, lays scenes out through the layouts the start
// program registers, and runs frames in real time: Start, FixedUpdate on a 0.02 s step, Update, coroutines,
// LateUpdate, then delayed destroys and a scene swap at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        static Dictionary<string, Action> layouts = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<Action> nextFrame = new List<Action>();
        static Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;
        static float fixedTime;
        static string sceneToLoad;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<float, Object>> doomed = new List<KeyValuePair<float, Object>>();
        internal static bool loading;

        /// <summary>The scene on show, and whether Application.Quit ended the run.</summary>
        public static string scene;
        public static bool quit;

        /// <summary>Every object of the scene, active or not.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        public static void AddScene(string name, Action layout) { layouts[name] = layout; }

        /// <summary>
        /// Drops the scene on show and lays out the named one; once laid out, its active objects wake
        /// (Awake, OnEnable), so the layout can set the public fields first, as a scene file would.
        /// </summary>
        public static void Load(string name)
        {
            Action layout;
            if (!layouts.TryGetValue(name, out layout)) { Debug.Log("Scene '" + name + "' is not laid out"); return; }
            foreach (GameObject go in objects) Destroyed(go);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            scene = name;
            loading = true;
            layout();
            loading = false;
            foreach (GameObject go in objects.ToList()) go.WakeTree();
            lastFrame = clock.Elapsed.TotalSeconds;
        }

        internal static void LoadAtEndOfFrame(string name) { sceneToLoad = name; }
        internal static void NextFrame(Action action) { nextFrame.Add(action); }

        /// <summary>Runs frames in real time, about 60 a second, for the given seconds (at least one frame).</summary>
        public static void Run(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            do
            {
                Frame();
                Thread.Sleep(15);
            } while (!quit && clock.Elapsed.TotalSeconds < end);
        }

        static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            Time.unscaledDeltaTime = (float)(now - lastFrame);
            lastFrame = now;
            Time.deltaTime = Math.Min(Time.unscaledDeltaTime, 0.333f) * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            List<Action> actions = nextFrame;
            nextFrame = new List<Action>();
            actions.ForEach(a => a());

            foreach (MonoBehaviour m in Scripts())
                if (!m.started && m.running) { m.started = true; m.Call("Start"); }
            float frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            for (fixedTime += frameDelta; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) Each("FixedUpdate");
            Time.deltaTime = frameDelta;
            Each("Update");
            foreach (Coroutine c in routines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) routines.Remove(c);
                else if (c.frame < Time.frameCount && Time.time >= c.resumeAt) Step(c);
            }
            Each("LateUpdate");

            foreach (KeyValuePair<float, Object> d in doomed.Where(d => d.Key <= Time.time).ToList())
            {
                doomed.Remove(d);
                Remove(d.Value);
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Each(string methodName)
        {
            foreach (MonoBehaviour m in Scripts())
                if (m.started && m.running) m.Call(methodName);
        }

        static void Remove(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            go.transform.parent = null;
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                Destroyed(t.gameObject);
                objects.Remove(t.gameObject);
            }
        }

        /// <summary>Scripts that woke get OnDestroy as their object goes.</summary>
        static void Destroyed(GameObject go)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
                if (m.awoken) m.Call("OnDestroy");
            go.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name) { routines.RemoveAll(c => c.owner == owner && c.name == name); }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { routines.Remove(c); return; }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
            c.frame = Time.frameCount;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            return m;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation { }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        public static bool multiTouchEnabled;
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        /// <summary>The start program's key press: held through the next frame.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }

        internal static void BeginFrame()
        {
            held = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    /// <summary>Kept in memory for the run; a missing key reads as 0 or "".</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>The game's target, so its ad and leaderboard code runs against the stand-ins.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static void LoadLevel(string name) { Engine.LoadAtEndOfFrame(name); }
        public static AsyncOperation LoadLevelAsync(string name) { Engine.LoadAtEndOfFrame(name); return new AsyncOperation(); }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    /// <summary>Returns the placeholder assets that the start program adds.</summary>
    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }

        /// <summary>Makes the object an asset: it leaves the scene and is only cloned from.</summary>
        public static void Add(string path, GameObject asset)
        {
            assets[path] = asset;
            foreach (Transform t in asset.GetComponentsInChildren<Transform>(true)) Engine.objects.Remove(t.gameObject);
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen { public static int sleepTimeout; }
    public static class AudioListener { public static float volume = 1; }
    public static class RenderSettings { public static Material skybox; }
}
