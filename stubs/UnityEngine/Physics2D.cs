// Stand-in for the Unity engine: a small 2D physics of circle bodies bouncing off boxes, with
// collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal Vector2 force;

        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;

        public void AddForce(Vector2 force) => this.force += force;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center => (Vector2)transform.position + new Vector2(offset.x * transform.localScale.x, offset.y * transform.localScale.y);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 HalfSize => new Vector2(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y)) / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Radius => radius * Math.Abs(transform.localScale.x);
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) => this.collider = collider;

        /// <summary>The other side's collider.</summary>
        public Collider2D collider { get; }
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        const int Substeps = 4;
        const float RestingGap = 0.01f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        internal static void Forget()
        {
            contacts.Clear();
            overlaps.Clear();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Engine.Find<Collider2D>().Where(c => c is BoxCollider2D box
                ? Push(point, radius, box).HasValue
                : Vector2.Distance(point, c.Center) < radius + ((CircleCollider2D)c).Radius).ToArray();
        }

        /// <summary>How far to move a circle out of a box it overlaps; null when they do not overlap.</summary>
        static Vector2? Push(Vector2 center, float radius, BoxCollider2D box)
        {
            Vector2 half = box.HalfSize;
            Vector2 d = center - box.Center;
            var closest = new Vector2(Math.Clamp(d.x, -half.x, half.x), Math.Clamp(d.y, -half.y, half.y));
            Vector2 away = d - closest;
            float distance = away.magnitude;
            if (distance >= radius)
            {
                return null;
            }
            if (distance > 1e-6f)
            {
                return away / distance * (radius - distance);
            }
            // The centre is inside: out through the nearest side.
            float outX = half.x - Math.Abs(d.x) + radius, outY = half.y - Math.Abs(d.y) + radius;
            return outX < outY ? new Vector2(Math.Sign(d.x) * outX, 0) : new Vector2(0, Math.Sign(d.y) * outY);
        }

        static bool Overlap(Collider2D a, BoxCollider2D box)
        {
            if (a is CircleCollider2D circle)
            {
                return Push(circle.Center, circle.Radius, box).HasValue;
            }
            var other = (BoxCollider2D)a;
            Vector2 d = other.Center - box.Center;
            return Math.Abs(d.x) < other.HalfSize.x + box.HalfSize.x && Math.Abs(d.y) < other.HalfSize.y + box.HalfSize.y;
        }

        /// <summary>Moves the dynamic bodies, bounces them off solid boxes and sends the messages of new contacts.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider2D> colliders = Engine.Find<Collider2D>().ToList();
            List<BoxCollider2D> solids = colliders.OfType<BoxCollider2D>().Where(b => !b.isTrigger).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            // Only circle colliders with a body move here, and circles do not collide with each
            // other. Unity moves and collides bodies of any collider shape.
            foreach (CircleCollider2D circle in colliders.OfType<CircleCollider2D>())
            {
                Rigidbody2D body = circle.GetComponent<Rigidbody2D>();
                // A kinematic body is skipped entirely here. In Unity a kinematic body still moves
                // by its velocity.
                if (body == null || body.isKinematic)
                {
                    continue;
                }
                body.velocity += body.force * dt + new Vector2(0, Gravity * body.gravityScale * dt);
                body.force = Vector2.zero;
                // The body stops for this step where it first touches a box.
                for (int i = 0, count = touching.Count; i < Substeps && touching.Count == count; i++)
                {
                    body.transform.position += (Vector3)(body.velocity * (dt / Substeps));
                    foreach (BoxCollider2D box in solids)
                    {
                        Vector2? push = Push(circle.Center, circle.Radius, box);
                        if (push.HasValue)
                        {
                            body.transform.position += (Vector3)push.Value;
                            Vector2 normal = push.Value.normalized;
                            float along = Vector2.Dot(body.velocity, normal);
                            if (along < 0)
                            {
                                // The speed into the box is fully reversed, an elastic bounce.
                                // Unity's default material has no bounciness, so a body would not
                                // bounce there.
                                body.velocity -= 2 * along * normal;
                            }
                            touching.Add((circle, box));
                        }
                    }
                }
                // A body resting on a box stays in contact while it sinks and is pushed out again.
                foreach (BoxCollider2D box in solids.Where(b => Push(circle.Center, circle.Radius + RestingGap, b).HasValue))
                {
                    touching.Add((circle, box));
                }
            }
            var overlapping = new HashSet<(Collider2D, Collider2D)>();
            // Only box triggers are checked, so a circle trigger never sends trigger messages.
            foreach (BoxCollider2D trigger in colliders.OfType<BoxCollider2D>().Where(b => b.isTrigger))
            {
                foreach (Collider2D other in colliders.Where(c => !c.isTrigger && Overlap(c, trigger)))
                {
                    overlapping.Add((other, trigger));
                }
            }
            HashSet<(Collider2D, Collider2D)> newContacts = new HashSet<(Collider2D, Collider2D)>(touching.Except(contacts));
            HashSet<(Collider2D, Collider2D)> newOverlaps = new HashSet<(Collider2D, Collider2D)>(overlapping.Except(overlaps));
            contacts = touching;
            overlaps = overlapping;
            // Only enter messages are sent here. Unity also sends the stay and exit messages.
            foreach (var (a, b) in newContacts)
            {
                Tell(a, "OnCollisionEnter2D", new Collision2D(b));
                Tell(b, "OnCollisionEnter2D", new Collision2D(a));
            }
            foreach (var (a, b) in newOverlaps)
            {
                Tell(a, "OnTriggerEnter2D", b);
                Tell(b, "OnTriggerEnter2D", a);
            }
        }

        /// <summary>To the collider's object, and to the object of the body that a bodiless collider hangs under.</summary>
        static void Tell(Collider2D collider, string message, object arg)
        {
            Engine.SendToObject(collider.gameObject, message, arg);
            if (collider.GetComponent<Rigidbody2D>() != null)
            {
                return;
            }
            for (Transform parent = collider.transform.parent; parent != null; parent = parent.parent)
            {
                if (parent.GetComponent<Rigidbody2D>() != null)
                {
                    Engine.SendToObject(parent.gameObject, message, arg);
                    break;
                }
            }
        }
    }
}
