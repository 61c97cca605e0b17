// Stand-in for Unity's 2D physics (UnityEngine): box colliders, a plain rigidbody, raycasts and the contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal bool Active => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new(1, 1);

        internal float Angle => transform.rotation.z * Mathf.Deg2Rad;
        internal Vector2 Center => (Vector2)transform.position + (Vector2)(transform.rotation * (Vector3)offset);

        /// <summary>The point in the box's own turned frame, relative to its centre.</summary>
        internal Vector2 Local(Vector2 p)
        {
            p -= Center;
            float c = MathF.Cos(-Angle), s = MathF.Sin(-Angle);
            return new Vector2(p.x * c - p.y * s, p.x * s + p.y * c);
        }

        internal bool Contains(Vector2 point)
        {
            var l = Local(point);
            return MathF.Abs(l.x) < size.x / 2 && MathF.Abs(l.y) < size.y / 2;
        }

        /// <summary>The axis-aligned box at a given transform position.</summary>
        internal (Vector2 min, Vector2 max) Box(Vector2 at)
        {
            var center = at + (Vector2)(transform.rotation * (Vector3)offset);
            float c = MathF.Abs(MathF.Cos(Angle)), s = MathF.Abs(MathF.Sin(Angle));
            var half = new Vector2(size.x * c + size.y * s, size.x * s + size.y * c) / 2;
            return (center - half, center + half);
        }
    }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }
    public enum ForceMode2D { Force, Impulse }

    /// <summary>
    /// There is no mass or gravity here, and the body moves only by the velocity it is given,
    /// unlike Unity, where a new Rigidbody2D has mass 1 and gravity scale 1.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        /// <summary>A body of mass 1: an impulse adds to the velocity at once, a force over one step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static IEnumerable<BoxCollider2D> Colliders(IEnumerable<GameObject> scene) =>
            scene.SelectMany(o => o.GetComponents<BoxCollider2D>()).Where(c => c.Active);

        /// <summary>The nearest solid box on the mask along the ray; boxes holding the origin are skipped.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            var dir = direction.normalized;
            if (dir == Vector2.zero) return new RaycastHit2D();
            foreach (var box in Colliders(Engine.Objects))
            {
                // Triggers and boxes that hold the origin are always skipped here, unlike Unity,
                // whose default settings let queries hit triggers and start inside colliders.
                if (box.isTrigger || (layerMask & (1 << box.gameObject.layer)) == 0 || box.Contains(origin)) continue;
                var o = box.Local(origin);
                var d = box.Local(origin + dir) - o;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 2; i++)
                {
                    float half = box.size[i] / 2;
                    if (MathF.Abs(d[i]) < 1e-7f) { if (MathF.Abs(o[i]) > half) miss = true; continue; }
                    float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; axis = i; }
                    exit = MathF.Min(exit, t2);
                }
                if (miss || enter > exit || enter < 0 || enter > distance || enter >= best.distance) continue;
                var n = Vector2.zero;
                n[axis] = -MathF.Sign(d[axis]);
                best = new RaycastHit2D
                {
                    collider = box, distance = enter, point = origin + dir * enter,
                    normal = box.transform.rotation * (Vector3)n
                };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        /// <summary>Moves rigidbodies by their velocity, then sends trigger and collision messages for overlapping boxes.</summary>
        internal static void Step(List<GameObject> scene, HashSet<(Collider2D, Collider2D)> touching)
        {
            var colliders = Colliders(scene).ToList();
            foreach (var body in scene.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody2D>()))
            {
                var v = body.velocity;
                if (body.constraints.HasFlag(RigidbodyConstraints2D.FreezePositionX)) v.x = 0;
                if (body.constraints.HasFlag(RigidbodyConstraints2D.FreezePositionY)) v.y = 0;
                Vector2 to = (Vector2)body.transform.position + v * Time.fixedDeltaTime;
                var own = body.GetComponents<BoxCollider2D>().Where(c => c.Active && !c.isTrigger);
                bool blocked = own.Any(c => colliders.Any(o => o.gameObject != body.gameObject && !o.isTrigger && Overlap(c.Box(to), o.Box(o.transform.position))));
                if (blocked) body.velocity = Vector2.zero;
                else { body.velocity = v; body.transform.position = to; }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a.Box(a.transform.position), b.Box(b.transform.position))) continue;
                    now.Add((a, b));
                    // Trigger pairs only ever get OnTriggerStay2D here, never OnTriggerEnter2D,
                    // unlike Unity, which sends Enter on the first step they overlap.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendAll(a.gameObject, "OnTriggerStay2D", b);
                        Engine.SendAll(b.gameObject, "OnTriggerStay2D", a);
                    }
                    else
                    {
                        string message = touching.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        Engine.SendAll(a.gameObject, message, new Collision2D { collider = b });
                        Engine.SendAll(b.gameObject, message, new Collision2D { collider = a });
                    }
                }
            // Only trigger pairs get an exit message; solid pairs that part get no
            // OnCollisionExit2D here, unlike Unity.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Engine.SendAll(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b) =>
            a.min.x < b.max.x - 1e-4f && b.min.x < a.max.x - 1e-4f && a.min.y < b.max.y - 1e-4f && b.min.y < a.max.y - 1e-4f;
    }
}
