// Stand-in for the Unity engine, not Unity itself: 2D trigger contacts only, with no physics simulation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D { }

    static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Pairs of enabled colliders, one a trigger and one with a Rigidbody2D, that overlap get
        /// OnTriggerEnter2D on first contact, OnTriggerStay2D after and OnTriggerExit2D when it ends.
        /// </summary>
        internal static void Contacts()
        {
            var all = Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger)
                        && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a, b))
                        now.Add((a, b));
                }
            var before = touching;
            touching = now;
            foreach (var pair in now) Tell(pair, before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in before) if (!now.Contains(pair)) Tell(pair, "OnTriggerExit2D");
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (me, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (!me.gameObject.destroyed)
                    foreach (var c in me.gameObject.components.ToArray()) Player.Send(c, message, other);
        }

        /// <summary>
        /// Any collider that is not a circle is tested as the axis-aligned world box around its
        /// RectTransform rect, so a PolygonCollider2D ignores its polygon, unlike Unity.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (Center(ca) - Center(cb)).sqrMagnitude < (Radius(ca) + Radius(cb)) * (Radius(ca) + Radius(cb));
            if (a is CircleCollider2D c1) return CircleBox(c1, b);
            if (b is CircleCollider2D c2) return CircleBox(c2, a);
            var (a0, a1) = Box(a);
            var (b0, b1) = Box(b);
            return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y;
        }

        static Vector3 Center(CircleCollider2D c) => new Vector3(c.transform.position.x, c.transform.position.y);

        /// <summary>
        /// Scales by x alone, while Unity scales a circle collider's radius by the larger of the x
        /// and y scales.
        /// </summary>
        static float Radius(CircleCollider2D c) => c.radius * Mathf.Abs(c.transform.lossyScale.x);

        static bool CircleBox(CircleCollider2D c, Collider2D box)
        {
            var (lo, hi) = Box(box);
            var p = Center(c);
            var d = p - new Vector3(System.Math.Clamp(p.x, lo.x, hi.x), System.Math.Clamp(p.y, lo.y, hi.y));
            return d.sqrMagnitude < Radius(c) * Radius(c);
        }

        /// <summary>The world box around the corners of the collider's rect.</summary>
        static (Vector2, Vector2) Box(Collider2D c)
        {
            var t = (RectTransform)c.transform;
            var r = t.rect;
            var corners = new[] { new Vector3(r.x, r.y), new Vector3(r.x + r.width, r.y), new Vector3(r.x, r.y + r.height), new Vector3(r.x + r.width, r.y + r.height) }
                .Select(t.TransformPoint).ToList();
            return (new Vector2(corners.Min(p => p.x), corners.Min(p => p.y)), new Vector2(corners.Max(p => p.x), corners.Max(p => p.y)));
        }
    }
}
