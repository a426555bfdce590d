// Plain stand-in for the Unity engine, which does not run here: 2D colliders, overlap queries
// and the trigger and collision messages, on plain boxes and circles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 center { get { return transform.position; } }

        internal virtual bool Overlaps(Vector2 point, float radius) { return false; }

        internal virtual bool Overlaps(Collider2D other) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// Offset, rotation and scale are ignored: the box is axis-aligned around the transform
        /// position.
        /// </summary>
        internal override bool Overlaps(Vector2 point, float radius)
        {
            float x = Math.Clamp(point.x, center.x - size.x / 2f, center.x + size.x / 2f);
            float y = Math.Clamp(point.y, center.y - size.y / 2f, center.y + size.y / 2f);
            return Vector2.Distance(point, new Vector2(x, y)) < radius;
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (other is BoxCollider2D box)
            {
                return Math.Abs(center.x - box.center.x) < (size.x + box.size.x) / 2f
                    && Math.Abs(center.y - box.center.y) < (size.y + box.size.y) / 2f;
            }
            return other.Overlaps(this);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Overlaps(Vector2 point, float otherRadius)
        {
            return Vector2.Distance(point, center) < radius + otherRadius;
        }

        internal override bool Overlaps(Collider2D other) { return other.Overlaps(center, radius); }
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>An overlapping non-trigger collider on one of the layers, or null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            // Trigger colliders are always skipped here; Unity's overlap queries hit triggers by
            // default.
            return Colliders().FirstOrDefault(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(point, radius));
        }

        private static List<Collider2D> Colliders()
        {
            return EngineLoop.Objects().Where(go => !go.pendingDestroy).SelectMany(go => go.components.OfType<Collider2D>()).ToList();
        }

        /// <summary>
        /// Sends OnTriggerEnter2D / OnCollisionEnter2D for pairs of different roots that begin to
        /// overlap, and OnTriggerExit2D for trigger pairs that stop.
        /// </summary>
        internal static void Step()
        {
            // No Rigidbody2D is needed for these messages here, unlike Unity, and no Stay or
            // collision-exit messages are sent.
            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.transform.root != b.transform.root && a.Overlaps(b)) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            // Pairs whose colliders are gone send no exit here; Unity by default also sends exit
            // messages when a collider is disabled or destroyed.
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    SendAll(a.gameObject, "OnTriggerExit2D", b);
                    SendAll(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            touching = now;
        }

        private static void SendAll(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList()) Messages.Send(behaviour, message, argument);
        }
    }
}
