// Stand-in for the Unity engine: plain box physics, the camera and the navigation agent (../shared/engine.md).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box at its object's world position, sized by the object's lossyScale; a box scaled to
    /// nothing touches nothing.</summary>
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal abstract Vector3 HalfSize(Vector3 scale);
        internal virtual Vector3 Center(Vector3 scale) { return Vector3.zero; }

        internal bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale, half = HalfSize(scale);
            half = new Vector3(MathF.Abs(half.x), MathF.Abs(half.y), MathF.Abs(half.z));
            Vector3 center = transform.position + Center(scale);
            min = center - half;
            max = center + half;
            return half.x > 0 && half.y > 0 && half.z > 0;
        }

        internal bool HasBody()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null) return true;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        internal override Vector3 HalfSize(Vector3 scale) { return Vector3.Scale(size, scale) / 2; }
        internal override Vector3 Center(Vector3 scale) { return Vector3.Scale(center, scale); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is tested as the cube around it, so objects near its corners touch where a
        /// Unity sphere would not.
        /// </summary>
        internal override Vector3 HalfSize(Vector3 scale)
        {
            float r = radius * MathF.Max(MathF.Abs(scale.x), MathF.Max(MathF.Abs(scale.y), MathF.Abs(scale.z)));
            return new Vector3(r, r, r);
        }
    }

    /// <summary>Moves its object by velocity each frame; no gravity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
        }

        /// <summary>The nearest non-trigger collider that the ray enters, skipping layer 2 (Ignore Raycast).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                // Triggers are always skipped here, whereas Unity's default raycast also hits
                // triggers, since Physics.queriesHitTriggers starts true.
                if (c.isTrigger || c.gameObject.layer == 2 || !c.Bounds(out Vector3 min, out Vector3 max)) continue;
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (MathF.Abs(d) < 1e-9f)
                    {
                        if (o < min[i] || o > max[i]) far = float.MinValue;
                        continue;
                    }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far && near >= 0 && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
                }
            }
            return best < float.MaxValue;
        }

        /// <summary>Once a frame: enter, stay and exit messages for the pairs of colliders that overlap.</summary>
        internal static void Contacts()
        {
            List<Collider> colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Root(a) == Root(b) || !(a.HasBody() || b.HasBody()) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool was = touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        // Triggers get only enter and exit here; Unity also sends OnTriggerStay
                        // each physics step while they overlap.
                        if (!was) Both(a, b, "OnTriggerEnter", false);
                    }
                    else Both(a, b, was ? "OnCollisionStay" : "OnCollisionEnter", true);
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a != null && b != null)
                    Both(a, b, a.isTrigger || b.isTrigger ? "OnTriggerExit" : "OnCollisionExit", !(a.isTrigger || b.isTrigger));
            touching = now;
        }

        private static void Both(Collider a, Collider b, string message, bool collision)
        {
            Engine.SendAll(a.gameObject, message, collision ? new Collision { collider = b } : (object)b);
            Engine.SendAll(b.gameObject, message, collision ? new Collision { collider = a } : (object)a);
        }

        private static Transform Root(Collider c)
        {
            Transform t = c.transform;
            while (t.parent != null) t = t.parent;
            return t;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            if (!a.Bounds(out Vector3 aMin, out Vector3 aMax) || !b.Bounds(out Vector3 bMin, out Vector3 bMax)) return false;
            for (int i = 0; i < 3; i++)
                if (aMin[i] >= bMax[i] || bMin[i] >= aMax[i]) return false;
            return true;
        }
    }

    /// <summary>Looks along its forward at an 80 x 60 world-unit view centred on its position.</summary>
    public class Camera : Behaviour
    {
        internal const float Width = 80f, Height = 60f, ScreenWidth = 800f, ScreenHeight = 600f;

        public static Camera main
        {
            get
            {
                return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 start = transform.position + transform.right * ((pos.x / ScreenWidth - 0.5f) * Width)
                + transform.up * ((pos.y / ScreenHeight - 0.5f) * Height);
            return new Ray(start, transform.forward);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) / Width + 0.5f, Vector3.Dot(d, transform.up) / Height + 0.5f,
                Vector3.Dot(d, transform.forward));
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Drives its object straight at the destination on the ground plane, facing where it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        private bool hasPath;
        private Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Drive(float deltaTime)
        {
            if (!hasPath || isStopped) return;
            Vector3 position = transform.position;
            Vector3 way = new Vector3(destination.x - position.x, 0, destination.z - position.z);
            // The agent has no acceleration or stopping distance here: it moves at full speed from
            // the first frame and snaps exactly onto the destination, unlike Unity's agent, which
            // speeds up and slows down.
            if (way.magnitude <= speed * deltaTime)
            {
                transform.position = position + way;
                hasPath = false;
                return;
            }
            transform.rotation = Quaternion.LookRotation(way);
            transform.position = position + way.normalized * (speed * deltaTime);
        }
    }
}
