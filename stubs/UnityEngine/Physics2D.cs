// A stand-in for Unity's 2D physics, plain: bodies, colliders as axis-aligned boxes, contacts and rays.
// Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each step moves bodies by velocity, gravity and force, treats every collider as the box
    /// around its outline points, and pushes dynamic bodies out of solid overlaps along one axis.
    /// It then sends trigger and collision messages by comparing the pairs touching this step with
    /// the last step's.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        internal Vector2 force;
        internal Vector3 before;

        public void AddForce(Vector2 f) => force += f;
        internal bool dynamic => !isKinematic;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// Rays and contacts use only the axis-aligned box around these points, so a circle acts as
        /// its square and an edge as its points' box, unlike Unity, which uses the real shape.
        /// </summary>
        internal abstract IEnumerable<Vector2> Outline();

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2 p in Outline())
            {
                Vector3 w = transform.TransformPoint(p + offset);
                min = new Vector2(Math.Min(min.x, w.x), Math.Min(min.y, w.y));
                max = new Vector2(Math.Max(max.x, w.x), Math.Max(max.y, w.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override IEnumerable<Vector2> Outline() => new[] { size * -0.5f, size * 0.5f };
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override IEnumerable<Vector2> Outline() => new[] { new Vector2(-radius, -radius), new Vector2(radius, radius) };
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override IEnumerable<Vector2> Outline() => points;
    }

    /// <summary>
    /// Carries only the other object, unlike Unity's, which also gives contacts, colliders and
    /// relative velocity.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class LayerMask
    {
        // The project's layers, from its settings (src/ProjectSettings/Layers.txt): a number and a name a line.
        static readonly Dictionary<string, int> layers = new StreamReader(
            typeof(LayerMask).Assembly.GetManifestResourceStream("Layers.txt")).ReadToEnd()
            .Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(' ', 2))
            .ToDictionary(p => p[1].Trim(), p => int.Parse(p[0]));

        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int n) ? n : -1;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static Dictionary<(GameObject, GameObject, bool), (Collider2D, Collider2D)> contacts =
            new Dictionary<(GameObject, GameObject, bool), (Collider2D, Collider2D)>();

        /// <summary>
        /// With no mask given this hits every layer, unlike Unity, whose default skips the Ignore
        /// Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
            Cast(origin, direction * (1 / direction.magnitude), distance, layerMask);

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
        {
            Vector2 d = end - start;
            return Cast(start, d * (1 / d.magnitude), d.magnitude, layerMask);
        }

        // The nearest collider on the segment, triggers included, and one the segment starts in.
        static RaycastHit2D Cast(Vector2 origin, Vector2 d, float distance, int layerMask)
        {
            // When nothing is hit, the distance comes back as float.MaxValue here, where Unity
            // gives 0.
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Engine.Live<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, d.y, min.y, max.y, ref t0, ref t1)) continue;
                if (t0 < best.distance) best = new RaycastHit2D { collider = c, distance = t0 };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        // One step: bodies move, dynamic ones are pushed out of what they hit, then the contacts' messages.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D b in Engine.Live<Rigidbody2D>())
            {
                b.before = b.transform.position;
                if (b.dynamic) b.velocity += (gravity * b.gravityScale + b.force) * dt;
                b.force = new Vector2(0, 0);
                if (b.velocity.x != 0 || b.velocity.y != 0) b.transform.position += (Vector3)(b.velocity * dt);
            }
            List<Collider2D> colliders = Engine.Live<Collider2D>();
            List<Rigidbody2D> bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var touching = new Dictionary<(GameObject, GameObject, bool), (Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], c = colliders[j];
                    Rigidbody2D ba = bodies[i], bc = bodies[j];
                    if (ReferenceEquals(ba, bc)) continue;
                    bool trigger = a.isTrigger || c.isTrigger, solid = (ba?.dynamic ?? false) || (bc?.dynamic ?? false);
                    if (!trigger && !solid) continue;
                    if (!trigger) Separate(a, ba, c, bc);
                    if (Overlap(a, c) > -1e-3f)
                        touching.TryAdd((a.gameObject, c.gameObject, trigger), (a, c));
                }
            foreach (var pair in touching)
                Message(pair.Key.Item3, contacts.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D", pair.Value);
            foreach (var pair in contacts.Where(p => !touching.ContainsKey(p.Key)))
                Message(pair.Key.Item3, "Exit2D", pair.Value);
            contacts = touching;
        }

        static float Overlap(Collider2D a, Collider2D c)
        {
            a.Bounds(out Vector2 amin, out Vector2 amax);
            c.Bounds(out Vector2 cmin, out Vector2 cmax);
            return Math.Min(Math.Min(amax.x, cmax.x) - Math.Max(amin.x, cmin.x), Math.Min(amax.y, cmax.y) - Math.Max(amin.y, cmin.y));
        }

        // Pushes the dynamic side(s) out along the axis on which they came in, and stops their motion into the other.
        static void Separate(Collider2D a, Rigidbody2D ba, Collider2D c, Rigidbody2D bc)
        {
            a.Bounds(out Vector2 amin, out Vector2 amax);
            c.Bounds(out Vector2 cmin, out Vector2 cmax);
            float dx = Math.Min(amax.x, cmax.x) - Math.Max(amin.x, cmin.x), dy = Math.Min(amax.y, cmax.y) - Math.Max(amin.y, cmin.y);
            if (Math.Min(dx, dy) <= 1e-3f) return; // touching, or a seam
            Vector2 back = Moved(bc) - Moved(ba);
            bool wasY = amin.y + back.y < cmax.y - 1e-3f && amax.y + back.y > cmin.y + 1e-3f;
            bool wasX = amin.x + back.x < cmax.x - 1e-3f && amax.x + back.x > cmin.x + 1e-3f;
            Vector2 push = !wasY || (wasX && dy <= dx)
                ? new Vector2(0, amin.y + amax.y > cmin.y + cmax.y ? dy : -dy)
                : new Vector2(amin.x + amax.x > cmin.x + cmax.x ? dx : -dx, 0);
            float shareA = ba?.dynamic ?? false ? (bc?.dynamic ?? false ? 0.5f : 1f) : 0f;
            Move(ba, push * shareA);
            Move(bc, push * (shareA - 1));
        }

        static Vector2 Moved(Rigidbody2D b) => b is null ? new Vector2(0, 0) : (Vector2)(b.transform.position - b.before);

        static void Move(Rigidbody2D b, Vector2 d)
        {
            if (b is null || (d.x == 0 && d.y == 0)) return;
            b.transform.position += (Vector3)d;
            if (d.x * b.velocity.x < 0) b.velocity.x = 0;
            if (d.y * b.velocity.y < 0) b.velocity.y = 0;
        }

        static void Message(bool trigger, string phase, (Collider2D a, Collider2D c) pair)
        {
            if (trigger)
            {
                Engine.SendAll(pair.a.gameObject, "OnTrigger" + phase, pair.c);
                Engine.SendAll(pair.c.gameObject, "OnTrigger" + phase, pair.a);
            }
            else
            {
                Engine.SendAll(pair.a.gameObject, "OnCollision" + phase, new Collision2D { gameObject = pair.c.gameObject });
                Engine.SendAll(pair.c.gameObject, "OnCollision" + phase, new Collision2D { gameObject = pair.a.gameObject });
            }
        }
    }
}
