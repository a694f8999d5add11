// Stand-in for the engine's input: keys, touches and the mouse as the host fed them for this frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        LeftBracket = 91, RightBracket = 93,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> queuedDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> queuedTouches = new List<Touch>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static Touch[] _touches = new Touch[0];
        internal static bool mouseHeld, mouseQueuedHeld;
        static bool _mouseDown, _mouseUp;
        internal static Vector3 mouseQueuedPosition;

        internal static void BeginFrame()
        {
            _down.Clear();
            _down.UnionWith(queuedDown);
            queuedDown.Clear();
            _touches = queuedTouches.ToArray();
            queuedTouches.Clear();
            _mouseDown = mouseQueuedHeld && !mouseHeld;
            _mouseUp = !mouseQueuedHeld && mouseHeld;
            mouseHeld = mouseQueuedHeld;
            mousePosition = mouseQueuedPosition;
        }

        internal static void Reset()
        {
            queuedDown.Clear(); queuedTouches.Clear(); _down.Clear();
            _touches = new Touch[0]; mouseHeld = mouseQueuedHeld = _mouseDown = _mouseUp = false;
        }

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        /// <summary>
        /// Keys count only on the frame they were queued, unlike Unity's anyKey, which stays true
        /// while a key is down.
        /// </summary>
        public static bool anyKey { get { return _down.Count > 0 || mouseHeld; } }
        public static int touchCount { get { return _touches.Length; } }
        public static Touch GetTouch(int index) { return _touches[index]; }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
    }
}
