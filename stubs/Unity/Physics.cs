// Stand-in for the Unity engine (UnityEngine): plain physics. Boxes are axis-aligned in world
// space, bodies move by their velocity with no gravity, and contacts are found by overlap each step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
        public virtual Bounds bounds => new Bounds { center = transform.position };
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        public override Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 half = size / 2, ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
                return new Bounds
                {
                    center = transform.position + r * center,
                    extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z))
                };
            }
        }
    }

    /// <summary>
    /// Carries no data, whereas Unity's Collision holds the contacts, the other collider and the
    /// relative velocity.
    /// </summary>
    public class Collision
    {
    }

    public enum ForceMode
    {
        Force, Acceleration, Impulse, VelocityChange
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            bool perMass = mode == ForceMode.Force || mode == ForceMode.Impulse;
            bool overTime = mode == ForceMode.Force || mode == ForceMode.Acceleration;
            // Velocity changes at once here, so it can be read right after the call; Unity applies
            // added force during the next physics step.
            velocity += force * (perMass ? 1 / mass : 1) * (overTime ? Time.fixedDeltaTime : 1);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

        /// <summary>Pushes away from a point upwardsModifier below the explosion, fading to nothing at radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            float distance = Vector3.Distance(transform.position, explosionPosition);
            if (distance > explosionRadius) return;
            Vector3 direction = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(direction * explosionForce * (1 - distance / explosionRadius), mode);
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            return Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Collider>().Where(c => c.enabled).ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return Vector3.Distance(p, position) <= radius;
            }).ToArray();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic))
            {
                body.transform.position += body.velocity * dt;
            }
            List<Collider> all = Colliders();
            // Each collider's box and body, once a step rather than once a pair.
            Bounds[] boxes = all.Select(c => c.bounds).ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // A pair is found from box overlap alone, with no rigidbody needed on either
                    // side; Unity sends trigger and collision messages only when at least one of
                    // the two has a rigidbody.
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]) || !boxes[i].Intersects(boxes[j])) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger) Tell(a, b, "OnTriggerEnter", b, a);
                    else Tell(a, b, "OnCollisionEnter", new Collision(), new Collision());
                }
            }
            // Only trigger pairs get an exit message; Unity also sends OnCollisionExit and a Stay
            // message each step, and neither happens here.
            foreach ((Collider a, Collider b) in contacts.Where(p => !now.Contains(p)))
            {
                if ((a.isTrigger || b.isTrigger) && all.Contains(a) && all.Contains(b)) Tell(a, b, "OnTriggerExit", b, a);
            }
            contacts = now;
        }

        static void Tell(Collider a, Collider b, string message, object toA, object toB)
        {
            a.gameObject.SendMessage(message, toA);
            b.gameObject.SendMessage(message, toB);
        }
    }

    public class PhysicMaterial : Object
    {
    }
}
