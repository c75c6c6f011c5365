// Stand-in for the Unity engine, which can't be had here: rigidbodies that move by their velocity,
// box colliders, the point query and trigger messages. There is no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    /// <summary>
    /// Only velocity moves the body here: there is no gravity, mass or drag, unlike Unity, whose
    /// dynamic Rigidbody2D falls under gravity by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
    }

    /// <summary>A box of the given size around its object.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>The rigidbody on this object or on the nearest parent that has one.</summary>
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Overlaps(Vector3 center, Vector2 otherSize)
        {
            var p = transform.position;
            return System.Math.Abs(p.x - center.x) * 2 < size.x + otherSize.x
                && System.Math.Abs(p.y - center.y) * 2 < size.y + otherSize.y;
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<T> Active<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        /// <summary>The active collider under the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Active<Collider2D>().FirstOrDefault(c => c.Overlaps(point, new Vector2(0, 0)));
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter2D for each pair that starts to overlap.</summary>
        internal static void Step()
        {
            foreach (var body in Active<Rigidbody2D>())
            {
                var p = body.transform.position;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) == 0)
                {
                    p.x += body.velocity.x * Time.deltaTime;
                }
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) == 0)
                {
                    p.y += body.velocity.y * Time.deltaTime;
                }
                body.transform.position = p;
            }
            var colliders = Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (colliders[i].Overlaps(colliders[j].transform.position, colliders[j].size) && now.Add(pair) && !touching.Contains(pair))
                    {
                        Enter(colliders[i], colliders[j]);
                    }
                }
            }
            touching = now;
        }

        /// <summary>
        /// Any two overlapping colliders on different bodies get OnTriggerEnter2D here, with no
        /// isTrigger flag to check, unlike Unity, which sends trigger messages only when one of the
        /// pair is marked as a trigger.
        /// </summary>
        static void Enter(Collider2D a, Collider2D b)
        {
            Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
            if (bodyA == bodyB)
            {
                return;
            }
            var messages = new List<(GameObject, Collider2D)> { (a.gameObject, b), (b.gameObject, a) };
            if (bodyA != null && bodyA.gameObject != a.gameObject)
            {
                messages.Add((bodyA.gameObject, b));
            }
            if (bodyB != null && bodyB.gameObject != b.gameObject)
            {
                messages.Add((bodyB.gameObject, a));
            }
            foreach (var (target, other) in messages)
            {
                foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Send(behaviour, "OnTriggerEnter2D", other);
                }
            }
        }
    }
}
