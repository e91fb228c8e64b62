// Stand-in for Unity's physics, only as far as the game needs it to move: rigid bodies with gravity,
// forces and drag, box colliders as axis-aligned bounds, trigger enter and raycasts. Written for this
// project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public float maxAngularVelocity = 7f;
        public RigidbodyInterpolation interpolation;
        [NonSerialized] Vector3 m_force, m_torque;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: m_force += force / mass; break;
                case ForceMode.Acceleration: m_force += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Torque is divided by mass and the result is applied directly to angular velocity;
            // Unity instead scales it by the inverse inertia tensor, so spin rates here differ
            // from Unity's for bodies of any shape.
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) m_torque += mode == ForceMode.Force ? torque / mass : torque;
            else angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque;
        }

        internal void Step(float dt)
        {
            if (isKinematic) { m_force = m_torque = Vector3.zero; return; }
            if (useGravity) velocity += Physics.gravity * dt;
            velocity += m_force * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity += m_torque * dt;
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            m_force = m_torque = Vector3.zero;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Abs(transform.lossyScale));
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Rotation is ignored when sizing these bounds, because only the scaled size is used, so a
        /// rotated box keeps its unrotated extents; Unity's bounds is the world box enclosing the
        /// rotated collider.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size)));
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        static Collider[] Active() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

        internal static void Step(float dt)
        {
            var colliders = Active();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.Step(dt);
                if (!rb.isKinematic) Collide(rb, colliders);
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A trigger fires here between any two colliders, even when neither has a
                    // Rigidbody; Unity requires a Rigidbody on at least one of them.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.transform.root == b.transform.root) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (s_touching.Contains((a, b))) continue;
                    SendTrigger(a, b);
                    SendTrigger(b, a);
                }
            s_touching.Clear();
            s_touching.UnionWith(now);
        }

        /// <summary>A body's solid colliders are pushed out of other solid colliders along the axis
        /// of least overlap, and its velocity into them stops: it rests on what it falls onto.</summary>
        static void Collide(Rigidbody rb, Collider[] colliders)
        {
            foreach (var own in rb.GetComponentsInChildren<Collider>())
            {
                if (!own.enabled || own.isTrigger) continue;
                foreach (var other in colliders)
                {
                    if (other.isTrigger || other.transform.root == rb.transform.root) continue;
                    Bounds a = own.bounds, b = other.bounds;
                    if (!a.Intersects(b)) continue;
                    int axis = 0;
                    float push = float.MaxValue;
                    for (int k = 0; k < 3; k++)
                    {
                        float up = b.max[k] - a.min[k], down = a.max[k] - b.min[k];
                        float d = up < down ? up : -down;
                        if (Math.Abs(d) < Math.Abs(push)) { push = d; axis = k; }
                    }
                    Vector3 move = Vector3.zero, v = rb.velocity;
                    move[axis] = push;
                    rb.transform.position += move;
                    if (v[axis] * push < 0) v[axis] = 0;
                    rb.velocity = v;
                }
            }
        }

        static void SendTrigger(Collider self, Collider other)
        {
            if (!self || !other) return;
            // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit, and
            // OnCollision messages for solid contacts, none of which happen here.
            EngineHost.Send(self.gameObject, "OnTriggerEnter", other);
            var rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject) EngineHost.Send(rb.gameObject, "OnTriggerEnter", other);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float tmin = 0f, tmax = best;
                int axis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    if (Math.Abs(d[k]) < 1e-8f) { miss = origin[k] < b.min[k] || origin[k] > b.max[k]; continue; }
                    float t1 = (b.min[k] - origin[k]) / d[k], t2 = (b.max[k] - origin[k]) / d[k];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; axis = k; }
                    tmax = Math.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (miss || axis < 0) continue;
                Vector3 n = Vector3.zero;
                n[axis] = -Math.Sign(d[axis]);
                hitInfo = new RaycastHit { point = origin + d * tmin, normal = n, distance = tmin, collider = c };
                best = tmin;
                found = true;
            }
            return found;
        }

    }
}
