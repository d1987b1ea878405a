// A plain stand-in for the Unity engine: plain physics. Colliders are axis-aligned boxes, rotation is ignored.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 HalfSize => Vector3.zero;
        internal Vector3 Min => transform.position + center - HalfSize;
        internal Vector3 Max => transform.position + center + HalfSize;

        internal bool Overlaps(Vector3 min, Vector3 max) =>
            Min.x < max.x && Max.x > min.x && Min.y < max.y && Max.y > min.y && Min.z < max.z && Max.z > min.z;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 HalfSize => new Vector3(radius, radius, radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 HalfSize => size / 2;
    }

    public class CharacterController : Collider
    {
        const float Skin = 1e-4f;
        public float radius = 0.5f, height = 2;

        // whether the last Move was stopped from below
        public bool isGrounded { get; private set; }

        internal override Vector3 HalfSize => new Vector3(radius, height / 2, radius);

        // moves one axis at a time, stopped by colliders that are not triggers
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            for (int axis = 0; axis < 3; axis++)
            {
                if (motion[axis] == 0) continue;
                var position = transform.position;
                position[axis] += motion[axis];
                transform.position = position;
                foreach (var other in Physics.Colliders())
                {
                    if (other.isTrigger || other.gameObject == gameObject || !other.Overlaps(Min, Max)) continue;
                    position = transform.position;
                    position[axis] += motion[axis] > 0 ? other.Min[axis] - Max[axis] - Skin : other.Max[axis] - Min[axis] + Skin;
                    transform.position = position;
                    if (axis == 1 && motion.y < 0) isGrounded = true;
                }
            }
        }
    }

    // moves its object by its velocity each fixed step; no gravity
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders() =>
            Engine.Live().SelectMany(o => o.components).OfType<Collider>().ToList();

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            var hits = new List<RaycastHit>();
            foreach (var collider in Colliders())
            {
                // A ray that starts inside a box hits it here, since near stays 0; Unity does not
                // report colliders that contain the ray's origin.
                float near = 0, far = distance;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    if (direction[axis] == 0)
                    {
                        if (origin[axis] < collider.Min[axis] || origin[axis] > collider.Max[axis]) far = -1;
                        continue;
                    }
                    float a = (collider.Min[axis] - origin[axis]) / direction[axis], b = (collider.Max[axis] - origin[axis]) / direction[axis];
                    near = Mathf.Max(near, Mathf.Min(a, b));
                    far = Mathf.Min(far, Mathf.Max(a, b));
                }
                if (near <= far) hits.Add(new RaycastHit { collider = collider });
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // The sphere is tested as its bounding cube, so colliders near a corner count, unlike
            // Unity's true sphere.
            var half = new Vector3(radius, radius, radius);
            return Colliders().Where(c => c.Overlaps(position - half, position + half)).ToArray();
        }

        // moves rigidbodies, then tells each pair of colliders that overlaps now and did not before
        internal static void Step(float seconds)
        {
            foreach (var body in Engine.Live().Select(o => o.rigidbody).Where(b => b))
                body.transform.position += body.velocity * seconds;
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            // Only Enter messages are sent and overlapping bodies are not pushed apart; unlike
            // Unity, no Stay or Exit message ever follows.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b.Min, b.Max)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    bool moving = IsBody(a) || IsBody(b);
                    if ((a.isTrigger || b.isTrigger) && moving)
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else if (!a.isTrigger && !b.isTrigger && (a.gameObject.rigidbody || b.gameObject.rigidbody))
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            touching = now;
        }

        static bool IsBody(Collider c) => c.gameObject.rigidbody || c.GetComponent<CharacterController>();
    }
}
