// Stand-in for Unity's 2D physics: colliders as axis-aligned boxes, contact messages and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                        return body;
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) => collider = other;
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<BoxCollider2D> Colliders() => Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToList();

        static (Vector3 min, Vector3 max) Box(BoxCollider2D c)
        {
            var half = Vector3.Scale(c.size, c.transform.lossyScale) * 0.5f;
            return (c.transform.position - half, c.transform.position + half);
        }

        /// <summary>
        /// Sends OnTriggerEnter2D, or OnCollisionEnter2D when neither is a trigger, for each new
        /// overlap of two objects' colliders.
        /// </summary>
        internal static void Step()
        {
            var cols = Colliders();
            var boxes = cols.Select(Box).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (cols[i].gameObject != cols[j].gameObject && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y
                        && now.Add((cols[i], cols[j])) && !touching.Contains((cols[i], cols[j])))
                        entered.Add((cols[i], cols[j]));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                Contact(a, b);
                Contact(b, a);
            }
        }

        // To the scripts of the collider's object and of the object holding its Rigidbody2D.
        static void Contact(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (var go in new[] { self.gameObject, self.attachedRigidbody?.gameObject }.Where(g => g is not null).Distinct())
                foreach (var m in go.components.OfType<MonoBehaviour>().ToArray())
                    Host.Send(m, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D(other));
        }

        /// <summary>
        /// The colliders that the segment touches, nearest first.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            var step = direction.normalized * distance;
            var hits = new List<(float at, Collider2D collider)>();
            foreach (var c in Colliders())
            {
                var (min, max) = Box(c);
                float enter = 0, exit = 1;
                if (Slab(origin.x, step.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, step.y, min.y, max.y, ref enter, ref exit))
                    hits.Add((enter, c));
            }
            return hits.OrderBy(h => h.at).Select(h => new RaycastHit2D { collider = h.collider }).ToArray();
        }

        static bool Slab(float origin, float step, float min, float max, ref float enter, ref float exit)
        {
            if (step == 0)
                return origin >= min && origin <= max;
            float a = (min - origin) / step, b = (max - origin) / step;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }
    }
}
