// Stand-in for the engine's physics, plain and only enough for a throw to hit and move things:
// bodies move by their velocity (and gravity) each fixed step, sphere and axis-aligned box colliders
// report trigger enter/exit and collision enter, a struck dynamic body takes the striking body's
// velocity, ray casts find the nearest collider on a mask, and a perspective camera casts rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Rigidbody : Component
    {
        Vector3 _velocity;
        bool _isKinematic;
        internal bool _sleeping = true;
        public bool useGravity = true;
        // Kept for the scripts that clear it; bodies here do not spin.
        public Vector3 angularVelocity;
        public float mass = 1f;
        public RigidbodyConstraints constraints;

        public Vector3 velocity
        {
            get { return _velocity; }
            set { _velocity = value; if (value != Vector3.zero) _sleeping = false; }
        }
        public bool isKinematic
        {
            get { return _isKinematic; }
            set { if (_isKinematic && !value) _sleeping = false; _isKinematic = value; }
        }
        /// <summary>
        /// The body is placed at once here, while Unity's MovePosition moves it at the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; _sleeping = false; }
        public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; _sleeping = false; }
        public void Sleep() { _sleeping = true; }
        public void WakeUp() { _sleeping = false; }
        public bool IsSleeping() { return _sleeping; }

        internal bool dynamic { get { return !_isKinematic && gameObject.activeInHierarchy; } }

        internal void Step(float dt)
        {
            // A body with a HingeJoint never moves here, where Unity would let it swing about the
            // joint. Gravity is a fixed 9.81 downward rather than Physics.gravity.
            if (!dynamic || _sleeping || GetComponent<HingeJoint>() != null) return;
            if (useGravity) _velocity.y -= 9.81f * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) _velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) _velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) _velocity.z = 0;
            transform.position = transform.position + _velocity * dt;
        }
    }

    public class HingeJoint : Component
    {
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public Vector3 axis = new Vector3(1, 0, 0);
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
        internal Vector3 scale { get { Vector3 s = Vector3.one; for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        // The collider as an axis-aligned box: half extents around worldCenter.
        internal virtual Vector3 halfExtents { get { return Vector3.zero; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float worldRadius { get { Vector3 s = scale; return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
        internal override Vector3 halfExtents { get { float r = worldRadius; return new Vector3(r, r, r); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Rotation is ignored, so a turned box overlaps and takes rays as an upright one would.
        /// Unity's box colliders turn with their transform.
        /// </summary>
        internal override Vector3 halfExtents { get { return Vector3.Scale(size, scale) * 0.5f; } }
    }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> _layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };
        // Layer names get numbers on first use.
        public static int NameToLayer(string name)
        {
            // An unknown name gets the next number from 8 upward (8, then 9, and so on), where
            // Unity returns -1.
            if (!_layers.TryGetValue(name, out int layer)) _layers[name] = layer = 8 + _layers.Count - 2;
            return layer;
        }
        public static int GetMask(params string[] names) { return names.Aggregate(0, (m, n) => m | 1 << NameToLayer(n)); }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Active()
        {
            return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (var c in Active())
            {
                if ((1 << c.gameObject.layer & layerMask) == 0 || (c.isTrigger && query == QueryTriggerInteraction.Ignore)) continue;
                // A ray that starts inside a collider hits it at distance 0 here. Unity skips
                // colliders that contain the ray's origin.
                float d = c is SphereCollider s ? RaySphere(ray, s.worldCenter, s.worldRadius) : RayBox(ray, c.worldCenter, c.halfExtents);
                if (d >= 0 && d <= maxDistance && d < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = d, point = ray.GetPoint(d), collider = c };
            }
            return hitInfo.collider != null;
        }

        static float RaySphere(Ray ray, Vector3 center, float r)
        {
            Vector3 m = ray.origin - center;
            float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - r * r;
            if (c > 0 && b > 0) return -1;
            float disc = b * b - c;
            if (disc < 0) return -1;
            return Math.Max(0, -b - (float)Math.Sqrt(disc));
        }

        static float RayBox(Ray ray, Vector3 center, Vector3 half)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            float[] o = { ray.origin.x - center.x, ray.origin.y - center.y, ray.origin.z - center.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] h = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > h[i]) return -1; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            return tMin;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return Vector3.Distance(sa.worldCenter, sb.worldCenter) <= sa.worldRadius + sb.worldRadius;
            if (a is SphereCollider s1) return SphereBox(s1, b);
            if (b is SphereCollider s2) return SphereBox(s2, a);
            Vector3 d = a.worldCenter - b.worldCenter, h = a.halfExtents + b.halfExtents;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
        }

        static bool SphereBox(SphereCollider s, Collider box)
        {
            Vector3 c = s.worldCenter, b = box.worldCenter, h = box.halfExtents;
            var closest = new Vector3(Mathf.Clamp(c.x, b.x - h.x, b.x + h.x), Mathf.Clamp(c.y, b.y - h.y, b.y + h.y), Mathf.Clamp(c.z, b.z - h.z, b.z + h.z));
            return Vector3.Distance(c, closest) <= s.worldRadius;
        }

        internal static void Step(float dt)
        {
            foreach (var body in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList()) body.Step(dt);
            var colliders = Active();
            var now = new HashSet<(Collider, Collider)>();
            var began = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!_touching.Contains((a, b))) began.Add((a, b));
                }
            var ended = _touching.Where(p => !now.Contains(p)).ToList();
            _touching.Clear();
            _touching.UnionWith(now);
            foreach (var (a, b) in began)
            {
                if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); continue; }
                Strike(a, b);
                // The contact point is only the midpoint of the two centers, not a point on their
                // surfaces as in Unity.
                Tell(a, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = Between(a, b) } } });
                Tell(b, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = Between(a, b) } } });
            }
            // Only trigger exits are sent. OnCollisionExit and the Stay messages never are, unlike
            // Unity.
            foreach (var (a, b) in ended)
            {
                if (a._destroyed || b._destroyed || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); }
            }
        }

        static Vector3 Between(Collider a, Collider b) { return (a.worldCenter + b.worldCenter) * 0.5f; }

        // The faster body strikes the other, which takes its velocity if it is dynamic.
        static void Strike(Collider a, Collider b)
        {
            // Mass is ignored and the striker keeps its own velocity. Neither body is pushed
            // apart, so solid bodies pass through each other, unlike Unity's contact solving.
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            float va = ra != null ? ra.velocity.magnitude : 0, vb = rb != null ? rb.velocity.magnitude : 0;
            Rigidbody striker = va >= vb ? ra : rb, struck = va >= vb ? rb : ra;
            if (striker != null && struck != null && struck.dynamic)
            {
                struck.velocity = striker.velocity;
                struck._sleeping = false;
            }
        }

        static void Tell(Collider c, string message, object arg)
        {
            var targets = new List<GameObject> { c.gameObject };
            var body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var b in go.GetComponents<MonoBehaviour>())
                    if (b.enabled && go.activeInHierarchy) Engine.Send(b, message, arg);
        }

        internal static void Reset() { _touching.Clear(); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }
        float aspect { get { return (float)Screen.width / Screen.height; } }
        Vector3 Direction(Vector3 viewport)
        {
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return transform.rotation * new Vector3((2 * viewport.x - 1) * t * aspect, (2 * viewport.y - 1) * t, 1);
        }
        public Ray ViewportPointToRay(Vector3 viewport) { return new Ray(transform.position, Direction(viewport)); }
        public Vector3 ViewportToWorldPoint(Vector3 viewport) { return transform.position + Direction(viewport) * viewport.z; }
    }
}
