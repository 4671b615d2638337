// Stand-in for the Unity engine's 2D physics, plainly: bodies move by their velocity, circles and
// axis-aligned boxes are tested for overlap, trigger and collision messages go to both objects, and
// a moving body bounces off a solid collider. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float deltaTime)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)body.velocity * deltaTime;

            var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a == null || b == null || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                    // Any two colliders are tested here, even when neither has a Rigidbody2D,
                    // while Unity reports no contact between two colliders without bodies.
                    bool overlap = Overlap(a, b, out Vector2 normal), was = touching.Contains((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (overlap && !was)
                    {
                        touching.Add((a, b));
                        if (trigger) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); }
                        else
                        {
                            Bounce(a, normal);
                            Bounce(b, normal * -1);
                            Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                            Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                        }
                    }
                    else if (!overlap && was)
                    {
                        touching.Remove((a, b));
                        if (trigger) { Tell(a, "OnTriggerExit2D", b); Tell(b, "OnTriggerExit2D", a); }
                    }
                }
        }

        private static void Tell(Collider2D to, string message, object argument)
        {
            if (to.gameObject.activeInHierarchy)
                foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (behaviour.enabled) Engine.Send(behaviour, message, argument);
        }

        // The normal points from the other collider towards this one's body.
        private static void Bounce(Collider2D collider, Vector2 normal)
        {
            var body = collider.GetComponent<Rigidbody2D>();
            if (body == null) return;
            float along = body.velocity.x * normal.x + body.velocity.y * normal.y;
            if (along < 0) body.velocity = body.velocity - normal * (2 * along);
        }

        /// <summary>Whether two colliders overlap; normal points from b towards a.</summary>
        private static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            normal = (pa - pb).normalized;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return (pa - pb).magnitude < ca.radius + cb.radius;
            // Box sizes are used as they stand, with no rotation, scale or offset, all of which
            // Unity's BoxCollider2D would apply.
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
                return System.Math.Abs(pa.x - pb.x) * 2 < ba.size.x + bb.size.x && System.Math.Abs(pa.y - pb.y) * 2 < ba.size.y + bb.size.y;
            bool boxFirst = a is BoxCollider2D;
            var box = (BoxCollider2D)(boxFirst ? a : b);
            var circle = (CircleCollider2D)(boxFirst ? b : a);
            Vector2 centre = box.transform.position, point = circle.transform.position;
            var nearest = new Vector2(Mathf.Clamp(point.x, centre.x - box.size.x / 2, centre.x + box.size.x / 2),
                                      Mathf.Clamp(point.y, centre.y - box.size.y / 2, centre.y + box.size.y / 2));
            normal = (point - nearest).normalized * (boxFirst ? -1 : 1);
            return (point - nearest).magnitude < circle.radius;
        }
    }
}
