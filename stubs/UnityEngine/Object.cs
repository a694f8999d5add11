// Stand-in for the engine's object model: objects, game objects, components, behaviours and the
// messages (Awake, OnEnable, Start, Update, ...) the engine sends them. Only what the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public class Object
    {
        internal bool _destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o._destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, position, rotation, parent); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject root = source.CloneTree(map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) Cloning.CopyFields(from, (Component)pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.Awaken();
            return map[original];
        }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            Engine.PendingDestroy.Add(obj);
        }

        /// <summary>
        /// A Transform passed here is removed like any other component, while Unity refuses to
        /// destroy an object's Transform.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component comp) comp.gameObject.RemoveComponent(comp);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            if (go != null) go.transform.root.gameObject._keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.Objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var comp in go._components)
                    if (type.IsInstanceOfType(comp) && !(comp is Behaviour b && !b.enabled)) return comp;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in Engine.Objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var comp in go._components)
                        if (comp is T t && !(comp is Behaviour b && !b.enabled)) list.Add(t);
            return list.ToArray();
        }

        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _keep;
        internal bool _asset;
        bool _activeSelf = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object here starts with a RectTransform, where Unity's new GameObject gets a
            // plain Transform and only UI objects carry a RectTransform.
            _components.Add(new RectTransform { _gameObject = this });
            if (register) Engine.Objects.Add(this);
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return !_destroyed && !_asset && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Compares strings only; Unity reports an error for a tag not defined in its tag list.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            var before = Subtree().Select(g => (g, g.activeInHierarchy)).ToList();
            _activeSelf = value;
            if (was == activeInHierarchy) return;
            foreach (var (g, old) in before)
            {
                if (g._destroyed || old == g.activeInHierarchy) continue;
                foreach (var b in g._components.OfType<MonoBehaviour>().ToList())
                {
                    if (value) { b.Wake(); if (b.enabled) Engine.Enable(b); }
                    else { Engine.StopCoroutines(b); if (b.enabled && b._awoken) Engine.Disable(b); }
                }
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in transform._children.ToList())
                foreach (var g in child.gameObject.Subtree()) yield return g;
        }

        // Runs Awake and OnEnable of every behaviour of an active hierarchy that has not woken yet.
        internal void Awaken()
        {
            foreach (var g in Subtree().ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var b in g._components.OfType<MonoBehaviour>().ToList())
                    if (!b._awoken) { b.Wake(); if (b.enabled && !b._destroyed) Engine.Enable(b); }
            }
        }

        /// <summary>
        /// Creates any type it is given, with none of Unity's checks, which refuse, for example, a
        /// second Transform on one object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            comp._gameObject = this;
            _components.Add(comp);
            if (comp is MonoBehaviour b && activeInHierarchy) { b.Wake(); if (b.enabled && !b._destroyed) Engine.Enable(b); }
            return comp;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return _components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).ToArray();
        }

        internal void RemoveComponent(Component comp)
        {
            if (comp is MonoBehaviour b)
            {
                Engine.StopCoroutines(b);
                if (activeInHierarchy && b.enabled && b._awoken) Engine.Disable(b);
                if (b._awoken) Engine.Send(b, "OnDestroy");
            }
            comp._destroyed = true;
            _components.Remove(comp);
        }

        internal void DestroyNow()
        {
            if (_destroyed) return;
            var all = Subtree().ToList();
            foreach (var g in all)
                foreach (var b in g._components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.StopCoroutines(b);
                    if (g.activeInHierarchy && b.enabled && b._awoken) Engine.Disable(b);
                }
            foreach (var g in all)
                foreach (var b in g._components.OfType<MonoBehaviour>().ToList())
                    if (b._awoken) Engine.Send(b, "OnDestroy");
            transform.SetParent(null, true);
            foreach (var g in all)
            {
                g._destroyed = true;
                foreach (var comp in g._components) comp._destroyed = true;
                Engine.Objects.Remove(g);
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, true) { layer = layer, tag = tag, _activeSelf = _activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var comp in _components.Skip(1))
            {
                var made = (Component)Activator.CreateInstance(comp.GetType(), true);
                made._gameObject = copy;
                copy._components.Add(made);
                map[comp] = made;
            }
            foreach (var child in transform._children)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// Matches the whole name only; Unity also reads a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string t) { return _gameObject.tag == t; }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b && b._awoken && gameObject.activeInHierarchy)
                    if (value) Engine.Enable(b); else Engine.Disable(b);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal bool _onEnableSent;

        internal void Wake()
        {
            if (_awoken) return;
            _awoken = true;
            Engine.Behaviours.Add(this);
            Engine.Send(this, "Awake");
        }

        /// <summary>
        /// On an inactive object this gives null without a message; Unity logs an error there.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return null;
            var co = new Coroutine(this, routine);
            Engine.Coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    // Copies the serialized state of a component into its clone, pointing references that lead
    // inside the cloned hierarchy at their copies.
    static class Cloning
    {
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o != null && map.TryGetValue(o, out var copy) ? copy : value;
            if (value is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is Array plain) return plain.Clone();
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other values pass through unchanged, so a field holding a plain class object ends up
            // shared by original and clone, where Unity's serializer gives the clone its own copy
            // of a serializable class.
            return value;
        }
    }

}
