// Stand-in for the Unity engine's physics: box, sphere and capsule colliders with world bounds,
// rigidbodies that move by the force added to them (no gravity), trigger and collision messages
// each fixed step for overlapping bounds, and Raycast against box and sphere colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
    }

    public class Rigidbody : Component
    {
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get; set; }
        internal Vector3 force;

        /// <summary>
        /// The mode argument is ignored in this stub, and ForceMode has only Force. Unity applies
        /// the force differently for Acceleration, Impulse and VelocityChange.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) => force += f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r)
                    {
                        return r;
                    }
                }
                return null;
            }
        }

        internal virtual Vector3 localCenter => Vector3.zero;
        internal virtual Vector3 localSize => Vector3.one;

        internal (Vector3 min, Vector3 max) WorldBounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = localCenter + Vector3.Scale(localSize / 2f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return (min, max);
        }

        internal virtual bool Raycast(Ray ray, out float distance)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 s = transform.lossyScale, o = transform.InverseTransformPoint(ray.origin) - localCenter;
            Vector3 d = inv * ray.direction;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            float near = 0f, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { localSize.x / 2, localSize.y / 2, localSize.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 localCenter => center;
        internal override Vector3 localSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 localCenter => center;
        internal override Vector3 localSize => Vector3.one * radius * 2f;

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r, disc = b * b - c;
            distance = disc < 0 ? 0 : Math.Max(0f, -b - (float)Math.Sqrt(disc));
            return disc >= 0 && -b + Math.Sqrt(disc) >= 0;
        }
    }

    public class CapsuleCollider : Collider
    {
        internal override Vector3 localSize => new Vector3(1, 2, 1);
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform => collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform;
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, normal);
            float ndot = -Vector3.Dot(ray.origin, normal) - distance;
            if (Math.Abs(vdot) < 1e-6f)
            {
                enter = 0;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0;
        }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset() => contacts.Clear();

        static IEnumerable<Collider> Live() => Engine.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            Ray ray = new Ray(origin, direction);
            hitInfo = default;
            float best = maxDistance;
            // Only box and sphere colliders can be hit in this stub, while Unity's Raycast also
            // hits capsule and other colliders.
            foreach (Collider c in Live().Where(c => c is BoxCollider || c is SphereCollider).ToList())
            {
                if (c.Raycast(ray, out float d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>One fixed step: moves rigidbodies, then sends enter, stay and exit messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (!rb.isKinematic)
                {
                    // useGravity is never read here, so no body falls. Unity adds gravity each
                    // step to non-kinematic bodies that use it.
                    Vector3 v = (rb.velocity + rb.force * dt) / (1f + rb.drag * dt);
                    if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                    if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                    if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                    rb.velocity = v;
                    rb.transform.position += v * dt;
                }
                rb.force = Vector3.zero;
            }
            List<Collider> all = Live().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Pairs are tested by their world axis-aligned bounds rather than their true
                    // shapes, and they are never pushed apart, unlike in Unity. Non-trigger pairs
                    // with no non-kinematic body also count here, while Unity sends such pairs no
                    // collision messages.
                    if ((ra || rb) && ra != rb && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            }
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
            {
                if (all.Contains(pair.Item1) && all.Contains(pair.Item2))
                {
                    Send(pair, "Exit");
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Overlap(Collider a, Collider b)
        {
            var (amin, amax) = a.WorldBounds();
            var (bmin, bmax) = b.WorldBounds();
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        static void Send((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            // OnCollisionStay is never sent in this stub, while Unity sends it every step that a
            // collision lasts.
            if (!trigger && phase == "Stay")
            {
                return;
            }
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (self.destroyed || other.destroyed)
                {
                    continue;
                }
                object arg = trigger ? other : new Collision { collider = other };
                string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
                Engine.SendMessage(self.gameObject, message, arg);
                Rigidbody body = self.attachedRigidbody;
                if (body && body.gameObject != self.gameObject)
                {
                    Engine.SendMessage(body.gameObject, message, arg);
                }
            }
        }
    }
}
