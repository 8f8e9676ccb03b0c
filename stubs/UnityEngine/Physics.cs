// Stand-in for the Unity engine (not Unity itself): minimal 2D physics. Colliders are axis-aligned
// boxes; dynamic bodies fall with gravity and land on solid colliders below them; trigger pairs send
// OnTriggerEnter2D / OnTriggerExit2D to the scripts on both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        internal Vector2 pendingForce;
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public RigidbodyType2D bodyType { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }

        /// <summary>A force applied over the next fixed step.</summary>
        public void AddForce(Vector2 force) => pendingForce += force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual Vector2 HalfSize => Vector2.zero;
        internal Vector2 Center => (Vector2)transform.position + offset;

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = Center, b = other.Center, ha = HalfSize, hb = other.HalfSize;
            return Math.Abs(a.x - b.x) < ha.x + hb.x && Math.Abs(a.y - b.y) < ha.y + hb.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 HalfSize => new Vector2(size.x / 2, size.y / 2);
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> LiveColliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.live).ToList();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 center = c.Center, half = c.HalfSize;
                float dx = Math.Max(Math.Abs(point.x - center.x) - half.x, 0), dy = Math.Max(Math.Abs(point.y - center.y) - half.y, 0);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = LiveColliders();
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
                Move(body, dt, colliders, bodies);

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || (bodies[a] == null && bodies[b] == null) || bodies[a] == bodies[b]) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            var before = touching;
            touching = now;
            // Only enter and exit messages are sent here; Unity also sends OnTriggerStay2D while a
            // pair keeps overlapping.
            foreach (var pair in now.Where(p => !before.Contains(p))) Notify(pair, "OnTriggerEnter2D");
            foreach (var pair in before.Where(p => !now.Contains(p))) Notify(pair, "OnTriggerExit2D");
        }

        static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            if (!pair.a.destroyed && !pair.b.destroyed)
            {
                foreach (MonoBehaviour m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, message, pair.b);
                foreach (MonoBehaviour m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, message, pair.a);
            }
        }

        static void Move(Rigidbody2D body, float dt, List<Collider2D> colliders, Dictionary<Collider2D, Rigidbody2D> bodies)
        {
            if (body.bodyType == RigidbodyType2D.Static) { body.pendingForce = Vector2.zero; return; }
            Vector2 v = body.velocity;
            if (body.bodyType == RigidbodyType2D.Dynamic)
            {
                // The pending force is added to velocity times dt with no mass term, as if every
                // body had mass one; Unity's default AddForce divides by the body's mass.
                v += body.pendingForce * dt;
                // Only gravity's y component is applied, so sideways gravity has no effect here,
                // unlike Unity, which uses the whole vector.
                v.y += gravity.y * body.gravityScale * dt;
            }
            body.pendingForce = Vector2.zero;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            Transform t = body.transform;
            t.position += new Vector3(v.x * dt, v.y * dt);
            // The only contact this stub resolves is a dynamic body landing on a non-dynamic solid
            // below it. Unlike Unity, bodies are not stopped from the side or from above, and
            // dynamic bodies pass through each other.
            if (body.bodyType == RigidbodyType2D.Dynamic && v.y <= 0)
                foreach (Collider2D own in colliders.Where(c => !c.isTrigger && bodies[c] == body))
                    foreach (Collider2D solid in colliders.Where(c => !c.isTrigger && bodies[c] != body && (bodies[c] == null || bodies[c].bodyType != RigidbodyType2D.Dynamic)))
                    {
                        float top = solid.Center.y + solid.HalfSize.y, bottom = own.Center.y - own.HalfSize.y;
                        if (own.Overlaps(solid) && bottom - v.y * dt >= top - 0.05f)
                        {
                            t.position += new Vector3(0, top - bottom);
                            v.y = 0;
                        }
                    }
            body.velocity = v;
        }
    }
}
