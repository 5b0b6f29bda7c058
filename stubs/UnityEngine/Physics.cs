// Stand-in for Unity's physics: Physics (a plain fixed-step simulation and Raycast), Rigidbody,
// Collider, SphereCollider, BoxCollider (a box in world axes), Collision, RaycastHit, and Cloth /
// ClothSphereColliderPair (data only, nothing is simulated for cloth).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity; // radians per second about a world axis
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        // Half the size along each world axis (the object's rotation is not taken into account).
        internal Vector3 WorldHalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(MathF.Abs(size.x * s.x), MathF.Abs(size.y * s.y), MathF.Abs(size.z * s.z)) * 0.5f;
            }
        }
    }

    // What a receiver of OnCollisionEnter/OnCollisionStay is told: the other side of the contact.
    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static Vector3 gravity = DefaultGravity;

        static Vector3 DefaultGravity => new Vector3(0f, -9.81f, 0f);

        // Every layer but 2 ("Ignore Raycast").
        const int DefaultRaycastLayers = ~(1 << 2);

        // Touching within this gap still counts as a contact (a body resting on a surface).
        const float ContactSlop = 1e-4f;

        // Pairs in contact (solid) or overlapping (trigger) after the last step, the lower instance id first.
        static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> _overlaps = new HashSet<(Collider, Collider)>();

        static Physics()
        {
            Engine.OnReset += () =>
            {
                gravity = DefaultGravity;
                _contacts = new HashSet<(Collider, Collider)>();
                _overlaps = new HashSet<(Collider, Collider)>();
            };
        }

        static (Collider, Collider) Pair(Collider a, Collider b) =>
            a.GetInstanceID() <= b.GetInstanceID() ? (a, b) : (b, a);

        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        // One fixed step: every active non-kinematic body falls and moves; its SphereCollider is kept
        // out of the solid colliders it meets; then the contact messages go out.
        internal static void Simulate(float dt)
        {
            List<Rigidbody> bodies = Engine.ActiveComponents<Rigidbody>().ToList();
            List<Collider> colliders = Engine.ActiveComponents<Collider>().ToList();
            var contacts = new List<(Collider, Collider)>();
            var overlaps = new List<(Collider, Collider)>();
            var contactSet = new HashSet<(Collider, Collider)>();
            var overlapSet = new HashSet<(Collider, Collider)>();

            foreach (Rigidbody body in bodies)
            {
                if (!body || !body.gameObject.activeInHierarchy || body.isKinematic)
                    continue;
                if (body.useGravity)
                    body.velocity += gravity * dt;
                Transform t = body.transform;

                // The spin is applied exactly as set and never slows, since this stub has no
                // angular drag; a Unity Rigidbody slows its spin by default, with an angular drag
                // of 0.05.
                float spin = body.angularVelocity.magnitude;
                if (spin > 1e-6f)
                {
                    Vector3 axis = body.angularVelocity / spin;
                    float half = spin * dt * 0.5f;
                    float s = MathF.Sin(half);
                    t.rotation = new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half)) * t.rotation;
                }

                // A body with no live SphereCollider just moves by its velocity and collides with
                // nothing, whatever other colliders it carries; in Unity every collider shape on a
                // Rigidbody takes part in collisions.
                SphereCollider sphere = body.GetComponents<SphereCollider>().FirstOrDefault(Live);
                if (sphere == null)
                {
                    t.position += body.velocity * dt;
                    continue;
                }

                // Short sub-steps (at most half a radius each) so a fast ball does not pass through a thin shape.
                float r = sphere.WorldRadius;
                float travel = body.velocity.magnitude * dt;
                int steps = r > 1e-6f ? Math.Clamp((int)MathF.Ceiling(travel / (0.5f * r)), 1, 32) : 1;
                float h = dt / steps;
                for (int i = 0; i < steps; i++)
                {
                    t.position += body.velocity * h;
                    foreach (Collider other in colliders)
                    {
                        if (other == sphere || other.gameObject == body.gameObject || !Live(other))
                            continue;
                        if (!Touch(sphere, other, out Vector3 normal, out float depth))
                            continue;
                        var key = Pair(sphere, other);
                        if (sphere.isTrigger || other.isTrigger)
                        {
                            if (overlapSet.Add(key)) overlaps.Add(key);
                            continue;
                        }
                        if (contactSet.Add(key)) contacts.Add(key);
                        // Only this body is pushed out and slowed; if the other collider belongs
                        // to another moving body, that body is left as it is, whereas in Unity
                        // both bodies respond to the contact.
                        if (depth > 0f)
                            t.position += normal * depth;
                        // Only the part of the velocity that points into the surface is removed,
                        // so nothing bounces and nothing loses speed to friction; Unity also
                        // applies the colliders' friction and bounciness.
                        float into = Vector3.Dot(body.velocity, normal);
                        if (into < 0f)
                            body.velocity -= normal * into;
                    }
                }
            }

            HashSet<(Collider, Collider)> lastContacts = _contacts, lastOverlaps = _overlaps;
            _contacts = contactSet;
            _overlaps = overlapSet;

            // For triggers only OnTriggerEnter is sent, and no Exit message is sent for either
            // kind of pair when a contact ends; Unity also sends OnTriggerStay, OnTriggerExit and
            // OnCollisionExit.
            foreach (var (a, b) in overlaps)
            {
                if (lastOverlaps.Contains((a, b))) continue;
                Send(a.gameObject, "OnTriggerEnter", b);
                Send(b.gameObject, "OnTriggerEnter", a);
            }
            foreach (var (a, b) in contacts)
            {
                string message = lastContacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                Send(a.gameObject, message, new Collision(b));
                Send(b.gameObject, message, new Collision(a));
            }
        }

        static void Send(GameObject target, string message, object argument)
        {
            if (!target || !target.activeInHierarchy) return;
            try
            {
                target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
            catch (Exception e)
            {
                Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        // Whether the sphere touches `other`; normal points from `other` toward the sphere, depth is how
        // far the sphere must move along it to stop overlapping (0 or less when only just touching).
        static bool Touch(SphereCollider sphere, Collider other, out Vector3 normal, out float depth)
        {
            Vector3 c = sphere.WorldCenter;
            float r = sphere.WorldRadius;
            normal = Vector3.up;
            depth = 0f;
            if (other is SphereCollider o)
            {
                Vector3 d = c - o.WorldCenter;
                float dist = d.magnitude;
                float reach = r + o.WorldRadius;
                if (dist > reach + ContactSlop) return false;
                if (dist > 1e-6f) normal = d / dist;
                depth = reach - dist;
                return true;
            }
            if (other is BoxCollider box)
            {
                Vector3 h = box.WorldHalfSize;
                Vector3 d = c - box.WorldCenter;
                Vector3 nearest = new Vector3(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y), Mathf.Clamp(d.z, -h.z, h.z));
                Vector3 gap = d - nearest;
                float dist = gap.magnitude;
                if (dist > 1e-6f)
                {
                    if (dist > r + ContactSlop) return false;
                    normal = gap / dist;
                    depth = r - dist;
                    return true;
                }
                // The centre is inside the box: leave by the nearest face.
                float px = h.x - MathF.Abs(d.x), py = h.y - MathF.Abs(d.y), pz = h.z - MathF.Abs(d.z);
                if (py <= px && py <= pz) { normal = new Vector3(0f, d.y < 0f ? -1f : 1f, 0f); depth = py + r; }
                else if (px <= pz) { normal = new Vector3(d.x < 0f ? -1f : 1f, 0f, 0f); depth = px + r; }
                else { normal = new Vector3(0f, 0f, d.z < 0f ? -1f : 1f); depth = pz + r; }
                return true;
            }
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        // The nearest active collider on a layer in layerMask that the ray enters within maxDistance
        // (a ray starting inside a collider does not hit it).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            float best = maxDistance;
            Vector3 o = ray.origin, dir = ray.direction;
            foreach (Collider col in Engine.ActiveComponents<Collider>().ToList())
            {
                if (!Live(col) || (layerMask & (1 << col.gameObject.layer)) == 0)
                    continue;
                float dist;
                Vector3 normal;
                if (col is SphereCollider s)
                {
                    if (!RaySphere(o, dir, s.WorldCenter, s.WorldRadius, out dist)) continue;
                    normal = (o + dir * dist - s.WorldCenter).normalized;
                }
                else if (col is BoxCollider b)
                {
                    if (!RayBox(o, dir, b.WorldCenter, b.WorldHalfSize, out dist, out normal)) continue;
                }
                else continue;
                if (dist > best) continue;
                best = dist;
                found = true;
                hitInfo = new RaycastHit { point = o + dir * dist, normal = normal, distance = dist, collider = col };
            }
            return found;
        }

        static bool RaySphere(Vector3 o, Vector3 dir, Vector3 c, float r, out float dist)
        {
            dist = 0f;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, dir);
            float k = Vector3.Dot(oc, oc) - r * r;
            if (k <= 0f) return false; // starts inside
            float disc = b * b - k;
            if (disc < 0f) return false;
            dist = -b - MathF.Sqrt(disc);
            return dist >= 0f;
        }

        static bool RayBox(Vector3 o, Vector3 dir, Vector3 c, Vector3 h, out float dist, out Vector3 normal)
        {
            dist = 0f;
            normal = Vector3.zero;
            float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
            float[] os = { o.x - c.x, o.y - c.y, o.z - c.z };
            float[] ds = { dir.x, dir.y, dir.z };
            float[] hs = { h.x, h.y, h.z };
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i];
                float t2 = (hs[i] - os[i]) / ds[i];
                float near = MathF.Min(t1, t2), far = MathF.Max(t1, t2);
                if (near > enter) { enter = near; axis = i; sign = ds[i] > 0f ? -1f : 1f; }
                if (far < leave) leave = far;
            }
            if (axis < 0 || enter > leave || enter < 0f) return false; // missed, or starts inside / behind
            dist = enter;
            normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            return true;
        }
    }

    // Which sphere colliders a cloth collides with. Data only.
    public struct ClothSphereColliderPair
    {
        public SphereCollider first;
    }

    // The net's cloth. Data only: nothing is simulated.
    public class Cloth : Component
    {
        public ClothSphereColliderPair[] sphereColliders = new ClothSphereColliderPair[0];
    }
}
