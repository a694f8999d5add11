// Not engine API: the host-facing side of the stand-in engine, used by example/ and tests/ only.
// It steps frames, feeds keys, touches and the mouse, delivers messages the way the app's Java
// side does (UnitySendMessage), builds scenes when they are loaded, fills empty engine-typed fields
// with blank placeholders, records what was sent to the Java side, and resets everything.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public class JavaCall
        {
            public string method;
            public object[] args;
            public override string ToString() { return method + "(" + string.Join(", ", args.Select(a => a is byte[] b ? "bytes[" + b.Length + "]" : a)) + ")"; }
        }

        public const float FrameTime = 1f / 60f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<JavaCall> JavaCalls = new List<JavaCall>();
        public static readonly List<string> Errors = new List<string>();
        static readonly List<(string obj, string method, string text)> _messages = new List<(string, string, string)>();

        // The machine's locale as the Java side reads it, for example "en_US.UTF-8".
        public static string Locale = Environment.GetEnvironmentVariable("LANG") ?? "";
        public static string DeviceId = new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToString();

        internal static string LanguageCode
        {
            get
            {
                string tag = Locale.Split('.')[0];
                string lang = tag.Split('_', '-')[0].ToLowerInvariant();
                if (lang == "zh") return CountryCode == "tw" || CountryCode == "hk" ? "zht" : "zhs";
                return lang.Length == 2 ? lang : "en";
            }
        }
        internal static string CountryCode
        {
            get
            {
                string[] parts = Locale.Split('.')[0].Split('_', '-');
                return parts.Length > 1 && parts[1].Length == 2 ? parts[1].ToLowerInvariant() : "none";
            }
        }

        public static string CurrentScene { get { return SceneManagement.SceneManager.current; } }

        public static void Reset()
        {
            Engine.Clear();
            Physics.Reset();
            Time.Reset();
            Input.Reset();
            _messages.Clear();
            JavaCalls.Clear();
            Errors.Clear();
            Application.isPlaying = true;
            Application.quitRequested = false;
            Screen.width = 720; Screen.height = 1280;
            Debug.logger.logEnabled = true;
            SceneManagement.SceneManager.current = "";
        }

        // Loads a scene at once, the way the engine opens the first scene of the build.
        public static void Start(string scene)
        {
            SceneManagement.SceneManager.LoadScene(scene);
            Frame();
        }

        public static void Frame() { Engine.Step(FrameTime); }
        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-3)); }

        // A prefab: an object kept out of the scene, never updated or found, only instantiated.
        public static GameObject Prefab(string name) { return new GameObject(name) { _asset = true }; }

        // Where a world point shows on the screen of the main camera, in pixels.
        public static Vector2 WorldToScreen(Vector3 world)
        {
            var camera = Camera.main;
            Vector3 local = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
            float t = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            return new Vector2((local.x / local.z / (t * aspect) + 1) * 0.5f * Screen.width, (local.y / local.z / t + 1) * 0.5f * Screen.height);
        }

        // A flick with one finger: down at one point, a quick move, up at another.
        public static void Flick(Vector2 from, Vector2 to)
        {
            Touch(TouchPhase.Began, from.x, from.y);
            Frame();
            Touch(TouchPhase.Moved, (from.x + to.x) * 0.5f, (from.y + to.y) * 0.5f);
            Frame();
            Touch(TouchPhase.Ended, to.x, to.y);
            Frame();
        }

        // Pressed for the next frame only.
        public static void TapKey(KeyCode key) { Input.queuedDown.Add(key); }

        // A touch for the next frame, in pixels.
        public static void Touch(TouchPhase phase, float x, float y, int fingerId = 0, float dx = 0, float dy = 0)
        {
            Input.queuedTouches.Add(new Touch { fingerId = fingerId, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) });
        }

        public static void Mouse(bool held, float x, float y) { Input.mouseQueuedHeld = held; Input.mouseQueuedPosition = new Vector3(x, y, 0); }

        // UnitySendMessage(objectName, method, text): delivered on the next frame.
        public static void SendMessage(string objectName, string method, string text) { _messages.Add((objectName, method, text)); }

        internal static void DeliverMessages()
        {
            var now = _messages.ToList();
            _messages.Clear();
            foreach (var (obj, method, text) in now)
            {
                var go = GameObject.Find(obj);
                if (go == null) continue;
                foreach (var b in go.GetComponents<MonoBehaviour>())
                {
                    var m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(string));
                    if (m == null) continue;
                    try { m.Invoke(b, new object[] { text }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException, obj + "." + method); }
                }
            }
        }

        public static IEnumerable<JavaCall> Sent(int type)
        {
            return JavaCalls.Where(c => c.method == "send" && c.args.Length > 0 && c.args[0] is int t && t == type);
        }

        static readonly Type[] _placeholderTypes =
        {
            typeof(Sprite), typeof(AudioClip), typeof(UI.Image), typeof(UI.Text), typeof(UI.Button), typeof(TextMesh),
            typeof(ParticleSystem), typeof(GameObject), typeof(Transform), typeof(RectTransform),
        };

        // Fills every empty engine-typed field of the hierarchy's behaviours (and the empty slots
        // of such arrays) with a blank placeholder; fields of the game's own types stay as they are.
        public static void FillPlaceholders(GameObject root)
        {
            foreach (var b in root.GetComponentsInChildren<MonoBehaviour>(true))
                for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (f.FieldType.IsArray && _placeholderTypes.Contains(f.FieldType.GetElementType()))
                        {
                            var arr = (Array)f.GetValue(b);
                            if (arr == null) f.SetValue(b, arr = Array.CreateInstance(f.FieldType.GetElementType(), 0));
                            for (int i = 0; i < arr.Length; i++)
                                if (arr.GetValue(i) as Object == null) arr.SetValue(Placeholder(f.FieldType.GetElementType(), b, f.Name + i), i);
                        }
                        else if (_placeholderTypes.Contains(f.FieldType) && f.GetValue(b) as Object == null)
                            f.SetValue(b, Placeholder(f.FieldType, b, f.Name));
                    }
        }

        static object Placeholder(Type type, MonoBehaviour owner, string name)
        {
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) { go.SetActive(false); return go; }
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            return go.AddComponent(type);
        }
    }
}
