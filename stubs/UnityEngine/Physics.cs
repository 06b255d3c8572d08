// Stand-in for the Unity engine: plain physics. Each step gravity, drag and velocity move the
// rigidbodies; overlapping solid colliders are pushed apart (so a body rests on what is under it);
// colliders that start to touch get OnCollisionEnter, and the two bodies then share one velocity;
// while they touch, they share their motion along the contact by mass; overlapping triggers get
// OnTriggerStay. Colliders are boxes along the world axes. No spin, no bounce.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public Vector3 centerOfMass;

        // A force acts for one physics step.
        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * (Engine.FrameTime / mass);

        // Bodies don't spin in this stand-in.
        public void AddTorque(float x, float y, float z) { }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = 1 - Vector3.Distance(transform.position, explosionPosition) / explosionRadius;
            if (falloff > 0)
                velocity += away.normalized * (explosionForce * falloff * Engine.FrameTime / mass);
        }

        public Vector3 ClosestPointOnBounds(Vector3 point) => GetComponent<Collider>().ClosestPoint(point);
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 HalfSize => Vector3.zero;

        internal Rigidbody body => GetComponentInParent<Rigidbody>();

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 half = HalfSize;
            min = transform.position - half;
            max = transform.position + half;
        }

        // The point of the bounds nearest to the given one.
        internal Vector3 ClosestPoint(Vector3 point)
        {
            Bounds(out Vector3 min, out Vector3 max);
            for (int i = 0; i < 3; i++)
                point[i] = Mathf.Clamp(point[i], min[i], max[i]);
            return point;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        // The box turned with its object, then fitted along the world axes.
        internal override Vector3 HalfSize
        {
            get
            {
                Vector3 a = transform.right * size.x, b = transform.up * size.y, c = transform.forward * size.z, half = default;
                for (int i = 0; i < 3; i++)
                    half[i] = (Math.Abs(a[i]) + Math.Abs(b[i]) + Math.Abs(c[i])) / 2;
                return half;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 HalfSize => new Vector3(radius, radius, radius);
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;

        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public static class Physics
    {
        const float Gravity = 9.81f, Touch = 0.01f, StepHeight = 0.5f;
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            foreach (var body in Engine.All<Rigidbody>())
            {
                body.velocity = (body.velocity - Vector3.up * (Gravity * dt)) * Math.Max(0, 1 - body.drag * dt);
                body.transform.position += body.velocity * dt;
            }
            var colliders = Engine.All<Collider>();
            var bodies = colliders.ConvertAll(c => c.body);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = bodies[i], bodyB = bodies[j];
                    if (bodyA == bodyB || !Overlap(a, b, out Vector3 overlap, out Vector3 contact))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendToObject(a.gameObject, "OnTriggerStay", b);
                        Engine.SendToObject(b.gameObject, "OnTriggerStay", a);
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        Enter(a, b, bodyA, bodyB, contact);
                    Separate(a, b, bodyA, bodyB, overlap);
                }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b, out Vector3 overlap, out Vector3 contact)
        {
            a.Bounds(out Vector3 minA, out Vector3 maxA);
            b.Bounds(out Vector3 minB, out Vector3 maxB);
            overlap = contact = default;
            for (int i = 0; i < 3; i++)
            {
                float low = Math.Max(minA[i], minB[i]), high = Math.Min(maxA[i], maxB[i]);
                if (high - low < -Touch)
                    return false;
                overlap[i] = high - low;
                contact[i] = (low + high) / 2;
            }
            return true;
        }

        static void Enter(Collider a, Collider b, Rigidbody bodyA, Rigidbody bodyB, Vector3 contact)
        {
            Vector3 velocityA = bodyA ? bodyA.velocity : Vector3.zero, velocityB = bodyB ? bodyB.velocity : Vector3.zero;
            var contacts = new[] { new ContactPoint { point = contact } };
            Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, relativeVelocity = velocityA - velocityB, contacts = contacts });
            Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, relativeVelocity = velocityB - velocityA, contacts = contacts });
            if (bodyA && bodyB)
                bodyA.velocity = bodyB.velocity = (bodyA.velocity * bodyA.mass + bodyB.velocity * bodyB.mass) / (bodyA.mass + bodyB.mass);
        }

        // Pushes the bodies apart along the axis of least overlap; two bodies share their motion into each
        // other by mass, and a body stops its motion into something static; a body climbs a low step of
        // something static.
        static void Separate(Collider a, Collider b, Rigidbody bodyA, Rigidbody bodyB, Vector3 overlap)
        {
            int axis = 0;
            for (int i = 1; i < 3; i++)
                if (overlap[i] < overlap[axis])
                    axis = i;
            if (!(bodyA && bodyB) && overlap.y <= StepHeight && (bodyA ? a : b).transform.position.y > (bodyA ? b : a).transform.position.y)
                axis = 1;
            if (overlap[axis] <= 0)
                return;
            Vector3 normal = default;
            normal[axis] = a.transform.position[axis] < b.transform.position[axis] ? -1 : 1;
            float shareA = !bodyB ? 1 : !bodyA ? 0 : 0.5f;
            Push(bodyA, normal, overlap[axis] * shareA);
            Push(bodyB, -normal, overlap[axis] * (1 - shareA));
            float weightA = bodyA ? 1 / bodyA.mass : 0, weightB = bodyB ? 1 / bodyB.mass : 0;
            float into = Vector3.Dot((bodyA ? bodyA.velocity : Vector3.zero) - (bodyB ? bodyB.velocity : Vector3.zero), normal);
            if (into >= 0)
                return;
            if (bodyA)
                bodyA.velocity -= normal * (into * weightA / (weightA + weightB));
            if (bodyB)
                bodyB.velocity += normal * (into * weightB / (weightA + weightB));
        }

        static void Push(Rigidbody body, Vector3 normal, float distance)
        {
            if (body)
                body.transform.position += normal * distance;
        }

        // The nearest hit among the colliders that don't hold the ray's origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            bool found = false;
            direction = direction.normalized;
            foreach (var c in Engine.All<Collider>())
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                float enter = 0, exit = maxDistance;
                Vector3 normal = default;
                bool inside = true;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    inside &= origin[i] > min[i] && origin[i] < max[i];
                    if (Math.Abs(direction[i]) < 1e-6f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i])
                            exit = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        normal = default;
                        normal[i] = -Math.Sign(direction[i]);
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || enter > exit || (found && enter >= hit.distance))
                    continue;
                found = true;
                hit = new RaycastHit { transform = c.transform, point = origin + direction * enter, normal = normal, distance = enter };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.All<Collider>().FindAll(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();
        }
    }
}
