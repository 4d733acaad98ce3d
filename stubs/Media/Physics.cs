// Stand-in for Unity's physics, used to run the game's scripts off the engine: every collider is an
// axis-aligned box at its object's world position (rotation and scale ignored); rays, and trigger
// enter/stay/exit messages between overlapping boxes. No forces, no gravity, no collisions.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal abstract void GetBox(out Vector3 min, out Vector3 max);

        internal void Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + center, h = size * 0.5f;
            min = c - h;
            max = c + h;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override void GetBox(out Vector3 min, out Vector3 max) => Box(center, size, out min, out max);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override void GetBox(out Vector3 min, out Vector3 max) =>
            Box(center, new Vector3(2f * radius, height, 2f * radius), out min, out max);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; } = Vector2.zero;
        public bool isTrigger { get; set; }

        internal virtual Vector2 boxSize => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 boxSize => size;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        // Pairs that overlapped at the last trigger step, in the order they began.
        static readonly List<Pair> pairs3D = new List<Pair>();
        static readonly List<Pair> pairs2D = new List<Pair>();

        static Physics()
        {
            EngineLoop.Resetting += () => { pairs3D.Clear(); pairs2D.Clear(); };
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        // The nearest enabled collider of an active object that the ray enters within maxDistance;
        // a collider holding the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders<Collider>())
            {
                c.GetBox(out Vector3 min, out Vector3 max);
                float t = Enter(origin, d, min, max);
                if (t >= 0f && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * t };
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test: the distance at which the ray enters the box, or -1 (also when it starts inside).
        static float Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (ds[i] == 0f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return -1f;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax && tmin >= 0f ? tmin : -1f;
        }

        // Enabled colliders on active objects, in object creation and component order.
        static List<T> Colliders<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                foreach (T c in go.GetComponents<T>())
                    if (c is Collider c3 ? c3.enabled : ((Behaviour)(Component)c).enabled) list.Add(c);
            }
            return list;
        }

        // Called by the frame: trigger enter/exit (3D) and enter/stay/exit (2D) messages.
        internal static void StepTriggers()
        {
            List<Collider> c3 = Colliders<Collider>();
            List<Pair> now3 = new List<Pair>();
            // No Rigidbody is looked for: any two overlapping boxes, one of them a trigger, pair
            // up here, while Unity sends trigger messages only when one of the two objects has a
            // Rigidbody (Rigidbody2D for the 2D pairs).
            for (int i = 0; i < c3.Count; i++)
                for (int j = i + 1; j < c3.Count; j++)
                {
                    Collider a = c3[i], b = c3[j];
                    if (!a.isTrigger && !b.isTrigger || Related(a, b)) continue;
                    a.GetBox(out Vector3 amin, out Vector3 amax);
                    b.GetBox(out Vector3 bmin, out Vector3 bmax);
                    if (amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z)
                        now3.Add(new Pair(a, b));
                }

            List<Collider2D> c2 = Colliders<Collider2D>();
            List<Pair> now2 = new List<Pair>();
            for (int i = 0; i < c2.Count; i++)
                for (int j = i + 1; j < c2.Count; j++)
                {
                    Collider2D a = c2[i], b = c2[j];
                    if (!a.isTrigger && !b.isTrigger || Related(a, b)) continue;
                    Vector2 ac = (Vector2)a.transform.position + a.offset, bc = (Vector2)b.transform.position + b.offset;
                    Vector2 ah = a.boxSize * 0.5f, bh = b.boxSize * 0.5f;
                    if (Math.Abs(ac.x - bc.x) < ah.x + bh.x && Math.Abs(ac.y - bc.y) < ah.y + bh.y)
                        now2.Add(new Pair(a, b));
                }

            // The 3D pairs get no stay name, so OnTriggerStay is never sent here, unlike Unity,
            // which sends it for each overlapping trigger pair every physics step; only the 2D
            // pairs get enter, stay and exit.
            Update(pairs3D, now3, "OnTriggerEnter", null, "OnTriggerExit");
            Update(pairs2D, now2, "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D");
        }

        // Exits for pairs gone since the last step, then enters for new pairs, then stays.
        static void Update(List<Pair> before, List<Pair> now, string enter, string stay, string exit)
        {
            HashSet<Pair> nowSet = new HashSet<Pair>(now), beforeSet = new HashSet<Pair>(before);
            List<Pair> kept = new List<Pair>();
            foreach (Pair p in before)
                if (nowSet.Contains(p)) kept.Add(p);
                else Send(p, exit);
            foreach (Pair p in now)
                if (!beforeSet.Contains(p))
                {
                    kept.Add(p);
                    Send(p, enter);
                }
            if (stay != null)
                foreach (Pair p in kept) Send(p, stay);
            before.Clear();
            before.AddRange(kept);
        }

        static void Send(Pair p, string message)
        {
            GameObject ga = p.a.gameObject, gb = p.b.gameObject;
            if (ga != null) ga.SendMessage(message, p.b);
            if (gb != null) gb.SendMessage(message, p.a);
        }

        // One object, or an object and one of its children.
        static bool Related(Component a, Component b)
        {
            Transform ta = a.transform, tb = b.transform;
            return ReferenceEquals(ta, tb) || ReferenceEquals(ta.parent, tb) || ReferenceEquals(tb.parent, ta);
        }

        // An unordered pair of colliders, compared by reference.
        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Component a, b;
            public Pair(Component a, Component b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
