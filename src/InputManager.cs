using System;
using UnityEngine;

/// <summary>
/// Turns the keys pressed this frame into keyEvent, and touches and the mouse into touchEvent in
/// viewport units (0..1). A finger held still is reported as Moved, so only a release throws.
/// </summary>
public class InputManager : MonoBehaviour
{
    private static InputManager _instance = null;

    public static InputManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<InputManager>();
            if (_instance == null)
            {
                var go = new GameObject("InputManager");
                _instance = go.AddComponent<InputManager>();
            }
            return _instance;
        }
    }

    public delegate void KeyEventHandler(KeyCode keyCode);
    public event KeyEventHandler keyEvent;

    public delegate void TouchEventHandler(TouchPhase phase, int id, float x, float y, float dx, float dy);
    public event TouchEventHandler touchEvent;

    private static readonly KeyCode[] _keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));
    private Vector3 _lastMousePosition;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (keyEvent != null)
        {
            foreach (KeyCode key in _keys)
            {
                if (Input.GetKeyDown(key))
                    keyEvent(key);
            }
        }

        float w = Screen.width;
        float h = Screen.height;
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                TouchPhase phase = touch.phase == TouchPhase.Stationary ? TouchPhase.Moved : touch.phase;
                if (touchEvent != null)
                    touchEvent(phase, touch.fingerId, touch.position.x / w, touch.position.y / h, touch.deltaPosition.x / w, touch.deltaPosition.y / h);
            }
            return;
        }

        Vector3 mouse = Input.mousePosition;
        Vector3 delta = mouse - _lastMousePosition;
        _lastMousePosition = mouse;
        if (touchEvent == null)
            return;
        if (Input.GetMouseButtonDown(0))
            touchEvent(TouchPhase.Began, 0, mouse.x / w, mouse.y / h, 0f, 0f);
        else if (Input.GetMouseButton(0))
            touchEvent(TouchPhase.Moved, 0, mouse.x / w, mouse.y / h, delta.x / w, delta.y / h);
        else if (Input.GetMouseButtonUp(0))
            touchEvent(TouchPhase.Ended, 0, mouse.x / w, mouse.y / h, delta.x / w, delta.y / h);
    }
}
