// Stand-in for the engine's player loop: the live objects, the order of the per-frame messages,
// coroutines with their waits, simulated time, end-of-frame destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static string PendingScene;
        internal static int Frame;
        internal static bool InEndOfFrame;
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (_methods.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return _methods[(type, name, args)] = m;
        }

        // Sends an engine message; as in the engine, nothing is sent outside play mode.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!Application.isPlaying || b._destroyed) return;
            var m = Find(b.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException, b.GetType().Name + "." + message); }
        }

        // OnEnable and OnDisable alternate: each is sent once per change of state.
        internal static void Enable(MonoBehaviour b)
        {
            if (b._onEnableSent || !Application.isPlaying) return;
            b._onEnableSent = true;
            Send(b, "OnEnable");
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b._onEnableSent) return;
            b._onEnableSent = false;
            Send(b, "OnDisable");
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var co in Coroutines) if (co.owner == b) co.done = true;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return Behaviours.ToList().Where(b => !b._destroyed && b.enabled && b.gameObject.activeInHierarchy);
        }

        internal static void Step(float dt)
        {
            Frame++;
            Input.BeginFrame();
            Host.DeliverMessages();
            Time.Advance(dt);
            foreach (var b in Running()) if (!b._started && b.isActiveAndEnabled) { b._started = true; Send(b, "Start"); }
            if (Time.timeScale > 0)
            {
                Time.inFixed = true;
                foreach (var b in Running()) Send(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            foreach (var b in Running()) if (b._started && b.isActiveAndEnabled) Send(b, "Update");
            RunCoroutines(false);
            foreach (var b in Running()) if (b._started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            InEndOfFrame = true;
            RunCoroutines(true);
            InEndOfFrame = false;
            foreach (var o in PendingDestroy.ToList())
            {
                if (o is GameObject go) go.DestroyNow();
                else if (o is Component c && !c._destroyed) c.gameObject.RemoveComponent(c);
            }
            PendingDestroy.Clear();
            Behaviours.RemoveAll(b => b._destroyed);
            Coroutines.RemoveAll(c => c.done);
            if (PendingScene != null) LoadScene();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToList())
                if (!co.done && co.Ready(endOfFrame)) co.Step();
        }

        static void LoadScene()
        {
            string scene = PendingScene;
            PendingScene = null;
            foreach (var go in Objects.ToList())
                if (go.transform.parent == null && !go._keep) go.DestroyNow();
            SceneManagement.SceneManager.current = scene;
            if (Host.Scenes.TryGetValue(scene, out var build)) build();
        }

        internal static void Clear()
        {
            foreach (var go in Objects) { go._destroyed = true; foreach (var c in go._components) c._destroyed = true; }
            Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); PendingDestroy.Clear();
            PendingScene = null;
            Frame = 0;
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool done;
        object _wait;
        float _until;
        int _frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; _stack.Push(routine); }

        internal bool Ready(bool endOfFrame)
        {
            switch (_wait)
            {
                case WaitForEndOfFrame _: return endOfFrame && Engine.Frame >= _frame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= _until;
                case WaitForSecondsRealtime _: return !endOfFrame && Time.realtimeSinceStartup >= _until;
                case Coroutine other: return !endOfFrame && other.done;
                default: return !endOfFrame && Engine.Frame >= _frame;
            }
        }

        internal void Step()
        {
            while (_stack.Count > 0)
            {
                if (done) return;
                var top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, owner.GetType().Name + " coroutine"); done = true; return; }
                if (!more) { _stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { _stack.Push(nested); continue; }
                _wait = current;
                switch (current)
                {
                    case WaitForSeconds w: _until = Time.time + w.seconds; break;
                    case WaitForSecondsRealtime r: _until = Time.realtimeSinceStartup + r.seconds; break;
                    case WaitForEndOfFrame _: _frame = Engine.InEndOfFrame ? Engine.Frame + 1 : Engine.Frame; break;
                    default: _frame = Engine.Frame + 1; break;
                }
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        static float _deltaTime, _fixed;
        internal static bool inFixed;
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float deltaTime { get { return inFixed ? _fixed : _deltaTime; } }
        public static float fixedDeltaTime { get { return _fixed; } }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // realtimeSinceStartup and unscaledDeltaTime advance by the simulated dt passed to
            // Step, not by the wall clock as in Unity.
            realtimeSinceStartup += dt;
            _deltaTime = dt * timeScale;
            // The fixed step is this frame's scaled delta, and Step runs FixedUpdate once per
            // frame. In Unity, fixedDeltaTime is a settable interval and FixedUpdate can run zero
            // or several times a frame.
            _fixed = _deltaTime;
            time += _deltaTime;
        }
        internal static void Reset() { timeScale = 1f; time = 0; unscaledDeltaTime = 0; realtimeSinceStartup = 0; _deltaTime = 0; _fixed = 0; inFixed = false; }
    }

    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 in this stub, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
        /// <summary>
        /// The value is only stored here, while in Unity setting it changes whether the device
        /// screen may dim.
        /// </summary>
        public static SleepTimeout sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static string version = "1.0.0";
        public static int targetFrameRate = -1;
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// Points into the machine's temporary folder, whereas Unity gives a writable folder of the
        /// app on the device.
        /// </summary>
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "persistent");
        // Set when the app asked to quit; the host decides what quitting means.
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    public interface ILogger { bool logEnabled { get; set; } }
    class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static class Debug
    {
        public static ILogger logger = new Logger();
        public static void Log(object message) { if (logger.logEnabled) Console.WriteLine(message); }
        // As in the engine, an exception in a message or coroutine is logged and the frame goes on;
        // the host can read them in Host.Errors.
        internal static void LogException(Exception e, string where)
        {
            Host.Errors.Add(where + ": " + e.Message);
            if (logger.logEnabled) Console.Error.WriteLine(where + ": " + e);
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public static class Resources
    {
        // Reads Resources/<path>.<any extension> beside the build output, ignoring case. Only text
        // assets exist here; art that would load as sprites and such is not in the repository.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset)) return null;
            string dir = System.IO.Path.Combine(Application.dataPath, "Resources", System.IO.Path.GetDirectoryName(path) ?? "");
            string file = System.IO.Path.GetFileName(path);
            if (!System.IO.Directory.Exists(dir))
            {
                var parent = System.IO.Path.GetDirectoryName(dir);
                if (parent == null || !System.IO.Directory.Exists(parent)) return null;
                dir = System.IO.Directory.GetDirectories(parent).FirstOrDefault(d => string.Equals(System.IO.Path.GetFileName(d), System.IO.Path.GetFileName(dir), StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            string found = System.IO.Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(System.IO.Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase));
            if (found == null) return null;
            return new TextAsset { name = file, bytes = System.IO.File.ReadAllBytes(found) } as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        internal static string current = "";
        public static void LoadScene(string sceneName) { Engine.PendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = current }; }
    }
}
