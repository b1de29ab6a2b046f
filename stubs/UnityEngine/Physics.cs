// Stand-in for Unity's physics: box and sphere colliders as world-axis volumes, Rigidbody with
// gravity and impulses (no collision response), OverlapSphere, Raycast (which, as Unity's, misses
// the colliders holding its origin), OverlapCircle and the trigger enter/exit messages of each
// fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public abstract class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal abstract Vector3 ClosestPoint(Vector3 point);

        internal abstract bool Intersects(Ray ray, out float distance);

        internal abstract float Extent { get; }

        internal abstract Vector3 Center { get; }

        internal bool Overlaps(Vector3 center, float radius)
        {
            return (ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 HalfSize
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        internal override float Extent
        {
            get { return HalfSize.magnitude; }
        }

        internal override Vector3 Center
        {
            get { return transform.TransformPoint(center); }
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c = Center;
            Vector3 h = HalfSize;
            return new Vector3(Mathf.Clamp(point.x, c.x - h.x, c.x + h.x), Mathf.Clamp(point.y, c.y - h.y, c.y + h.y),
                Mathf.Clamp(point.z, c.z - h.z, c.z + h.z));
        }

        internal override bool Intersects(Ray ray, out float distance)
        {
            Vector3 c = Center;
            Vector3 h = HalfSize;
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { c.x - h.x, c.y - h.y, c.z - h.z };
            float[] max = { c.x + h.x, c.y + h.y, c.z + h.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            distance = near;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override float Extent
        {
            get { return WorldRadius; }
        }

        internal override Vector3 Center
        {
            get { return transform.TransformPoint(center); }
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c = Center;
            Vector3 offset = point - c;
            return offset.magnitude <= WorldRadius ? point : c + offset.normalized * WorldRadius;
        }

        internal override bool Intersects(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - Center;
            float b = Vector3.Dot(oc, ray.direction);
            float c = oc.sqrMagnitude - WorldRadius * WorldRadius;
            float discriminant = b * b - c;
            distance = 0;
            if (discriminant < 0)
            {
                return false;
            }
            float sqrt = (float)Math.Sqrt(discriminant);
            distance = -b - sqrt >= 0 ? -b - sqrt : -b + sqrt;
            return distance >= 0;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        /// <summary>
        /// The velocity changes at once in this stub, and on a kinematic body too, whereas Unity
        /// leaves velocity as it is until the next physics step and ignores forces on a kinematic
        /// body.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force / mass * Time.fixedDeltaTime;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
            }
        }

        /// <summary>
        /// Only the velocity is pushed here, whereas Unity applies the explosion at a point on the
        /// body, which can also set it spinning.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 offset = transform.position - explosionPosition;
            float distance = offset.magnitude;
            if (distance > explosionRadius)
            {
                return;
            }
            Vector3 direction = (offset + Vector3.up * upwardsModifier).normalized;
            AddForce(direction * explosionForce * (1 - distance / explosionRadius), mode);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        private static IEnumerable<Collider> Colliders()
        {
            return World.SceneComponents(typeof(Collider)).Cast<Collider>().Where(c => c.enabled);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => c.Overlaps(position, radius)).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            var ray = new Ray(origin, direction);
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            // As in Unity, a collider that holds the origin is not hit.
            foreach (Collider collider in Colliders().Where(c => !c.Overlaps(origin, 0)))
            {
                if (collider.Intersects(ray, out float distance) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = origin + ray.direction * distance };
                }
            }
            return found;
        }

        internal static void Reset()
        {
            _touching = new HashSet<(Collider, Collider)>();
        }

        /// <summary>
        /// Only enter and exit messages are sent here, whereas Unity also sends OnTriggerStay for
        /// each touching pair on every fixed step, and collision messages for solid pairs.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in World.SceneComponents(typeof(Rigidbody)).Cast<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity)
                {
                    body.velocity += gravity * deltaTime;
                }
                body.transform.position += body.velocity * deltaTime;
            }

            Collider[] colliders = Colliders().ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject &&
                        (a.attachedRigidbody != null || b.attachedRigidbody != null) && Touch(a, b))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching.Where(p => !_touching.Contains(p)).ToArray())
            {
                SendTrigger("OnTriggerEnter", a, b);
            }
            foreach ((Collider a, Collider b) in _touching.Where(p => !touching.Contains(p)).ToArray())
            {
                if (a != null && b != null)
                {
                    SendTrigger("OnTriggerExit", a, b);
                }
            }
            _touching = touching;
        }

        // From the two volumes: a sphere by the distance from its centre, two boxes by their extents on each axis.
        private static bool Touch(Collider a, Collider b)
        {
            if (a is SphereCollider || b is SphereCollider)
            {
                return a is SphereCollider ? b.Overlaps(a.Center, a.Extent) : a.Overlaps(b.Center, b.Extent);
            }
            Vector3 d = a.Center - b.Center, ha = ((BoxCollider)a).HalfSize, hb = ((BoxCollider)b).HalfSize;
            return Math.Abs(d.x) <= ha.x + hb.x && Math.Abs(d.y) <= ha.y + hb.y && Math.Abs(d.z) <= ha.z + hb.z;
        }

        private static void SendTrigger(string message, Collider a, Collider b)
        {
            if (a != null && b != null && a.gameObject.activeInHierarchy)
            {
                a.gameObject.SendMessage(message, b);
            }
            if (a != null && b != null && b.gameObject.activeInHierarchy)
            {
                b.gameObject.SendMessage(message, a);
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Overlaps(Vector2 point, float radius);
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 offset;
        public float radius = 0.5f;

        /// <summary>
        /// Only the x scale widens the circle here, whereas Unity scales a CircleCollider2D radius
        /// by the larger of the x and y scales.
        /// </summary>
        internal override bool Overlaps(Vector2 point, float r)
        {
            Vector2 c = (Vector2)transform.position + offset;
            return (c - point).magnitude <= radius * Math.Abs(transform.lossyScale.x) + r;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            return World.SceneComponents(typeof(Collider2D)).Cast<Collider2D>()
                .FirstOrDefault(c => c.enabled && c.Overlaps(point, radius));
        }
    }
}
