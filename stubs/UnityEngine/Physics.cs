// Stand-in for Unity's 3D physics queries and contact messages: Physics.Raycast against box and sphere colliders,
// Collider/BoxCollider/SphereCollider, Rigidbody (velocity moves a non-kinematic body; no gravity or solving),
// RaycastHit and Collision. Once a frame (Engine.PhysicsStep) overlapping colliders get OnTriggerEnter/Stay/Exit
// (Collider) and, when neither is a trigger, OnCollisionEnter/Stay/Exit(Collision), on both objects' scripts.
// Unlike Unity, a trigger pair needs no Rigidbody: the game's trigger objects (buff pick-ups, enemy-group boxes,
// the colliders CharacterCreator makes from trigger TS colliders) carry none in code, their prefabs being blank here.
// A collision pair still needs a non-kinematic Rigidbody on one side. The same step ticks the other per-frame
// stand-ins (NavMeshAgent, Animator, ParticleSystem).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal interface IFrameStep { void FrameStep(); }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Hook() { Engine.PhysicsStep = Step; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = ray.direction.normalized;
            float best = maxDistance;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Shape().Raycast(ray.origin, dir, out float t, out Vector3 normal) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = ray.origin + dir * t, normal = normal, distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static IEnumerable<Collider> LiveColliders()
        {
            foreach (GameObject go in Engine.AllSceneObjects().ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Collider col && col.Live) yield return col;
        }

        static void Step()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in Engine.AllSceneObjects().ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (c is Collider col) { if (col.enabled) colliders.Add(col); }
                    else if (c is IFrameStep s) s.FrameStep();
                }
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.Live || !b.Live || a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.Body, rb = b.Body;
                    if (ra != null && ra == rb) continue;  // parts of one body
                    if (!a.isTrigger && !b.isTrigger && !(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
                    if (!a.Shape().Overlaps(b.Shape())) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                    Notify(pair, touching.Contains(pair) ? "Stay" : "Enter");
                }
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) Notify(pair, "Exit");
            touching = now;
        }

        static void Notify((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Send(pair.a, pair.b, trigger, phase);
            Send(pair.b, pair.a, trigger, phase);
        }

        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = trigger ? (object)other : new Collision(other);
            foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
                Engine.Call(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    /// <summary>
    /// Carries only the other object's GameObject and Transform, while Unity's Collision also gives
    /// contact points, impulse, relative velocity, and the other collider and rigidbody.
    /// </summary>
    public class Collision
    {
        readonly Collider other;
        internal Collision(Collider other) { this.other = other; }
        public GameObject gameObject { get { return other.gameObject; } }
        public Transform transform { get { return other.transform; } }
    }

    public abstract class Collider : Component
    {
        protected Collider() { Physics.Hook(); }
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return Shape().Bounds(); } }

        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
        internal Rigidbody Body { get { return GetComponentInParent<Rigidbody>(); } }
        internal abstract ColliderShape Shape();

        internal Vector3[] Axes()
        {
            Quaternion r = transform.rotation;
            return new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override ColliderShape Shape()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            return new ColliderShape
            {
                center = transform.TransformPoint(center),
                half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)),
                axes = Axes()
            };
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override ColliderShape Shape()
        {
            Vector3 s = transform.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new ColliderShape { center = transform.TransformPoint(center), radius = radius * scale, sphere = true, axes = Axes() };
        }
    }

    public class Rigidbody : Component, IFrameStep
    {
        public Rigidbody() { Physics.Hook(); }
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        void IFrameStep.FrameStep()
        {
            if (!isKinematic && velocity != Vector3.zero) transform.position += velocity * Time.deltaTime;
        }
    }

    /// <summary>A collider in world space: an oriented box (centre, unit axes, half extents) or a sphere.</summary>
    internal struct ColliderShape
    {
        public Vector3 center, half;
        public Vector3[] axes;
        public float radius;
        public bool sphere;

        float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        public Bounds Bounds()
        {
            if (sphere) return new Bounds(center, Vector3.one * (radius * 2f));
            Vector3 e = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = axes[i] * Get(half, i);
                e += new Vector3(Mathf.Abs(a.x), Mathf.Abs(a.y), Mathf.Abs(a.z));
            }
            return new Bounds(center, e * 2f);
        }

        /// <summary>The box's point nearest to p.</summary>
        Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - center, q = center;
            for (int i = 0; i < 3; i++) q += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -Get(half, i), Get(half, i));
            return q;
        }

        public bool Overlaps(ColliderShape o)
        {
            if (sphere && o.sphere) return (center - o.center).sqrMagnitude <= (radius + o.radius) * (radius + o.radius);
            if (sphere) return o.Overlaps(this);
            if (o.sphere) return (Closest(o.center) - o.center).sqrMagnitude <= o.radius * o.radius;
            // Two boxes: separating-axis test over the 3 + 3 face normals and their 9 cross products.
            var tests = new List<Vector3>(axes.Concat(o.axes));
            foreach (Vector3 a in axes)
                foreach (Vector3 b in o.axes) tests.Add(Vector3.Cross(a, b));
            Vector3 d = o.center - center;
            foreach (Vector3 axis in tests)
            {
                if (axis.sqrMagnitude < 1e-8f) continue;
                if (Mathf.Abs(Vector3.Dot(d, axis)) > Reach(axis) + o.Reach(axis)) return false;
            }
            return true;
        }

        float Reach(Vector3 axis)
        {
            float r = 0f;
            for (int i = 0; i < 3; i++) r += Get(half, i) * Mathf.Abs(Vector3.Dot(axes[i], axis));
            return r;
        }

        /// <summary>Entry distance of a ray (unit direction) from outside; a ray starting inside misses, as in Unity.</summary>
        public bool Raycast(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            if (sphere)
            {
                Vector3 m = origin - center;
                float b = Vector3.Dot(m, dir), c = m.sqrMagnitude - radius * radius;
                if (c <= 0f || b > 0f || b * b - c < 0f) return false;
                t = -b - Mathf.Sqrt(b * b - c);
                normal = (origin + dir * t - center).normalized;
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector3 local = origin - center;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(local, axes[i]), d = Vector3.Dot(dir, axes[i]), h = Get(half, i);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (Mathf.Abs(o) > h) return false;
                    continue;
                }
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; normal = axes[i] * (d > 0f ? -1f : 1f); }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (tMin < 0f) return false;
            t = tMin;
            return true;
        }
    }
}
