// A plain stand-in for part of the Unity engine: 2D bodies under gravity, box colliders that bodies
// land on, and ground rays. Values only, no physics engine.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        /// <summary>
        /// Integrates gravity; a body falling through the top of a box collider stops on it.
        /// </summary>
        internal void Simulate(float dt)
        {
            velocity.y += -9.81f * gravityScale * dt;
            Vector3 from = transform.position;
            Vector3 to = from + (Vector3)(velocity * dt);
            foreach (var box in Engine.Each<BoxCollider2D>())
            {
                Vector3 centre = box.transform.position;
                float top = centre.y + box.size.y / 2f;
                if (box.enabled && velocity.y <= 0f && from.y >= top && to.y < top && Math.Abs(to.x - centre.x) <= box.size.x / 2f)
                {
                    to.y = top;
                    velocity.y = 0f;
                }
            }
            transform.position = to;
        }
    }

    /// <summary>
    /// A box of the given size, centred on its object.
    /// </summary>
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        internal bool found;

        /// <summary>
        /// True when the ray hit a collider.
        /// </summary>
        public static implicit operator bool(RaycastHit2D hit) => hit.found;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest box on a layer in the mask; no hit gives point (0, 0).
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = float.PositiveInfinity;
            foreach (var box in Engine.Each<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) { continue; }
                Vector2 centre = box.transform.position;
                float enter = 0f, exit = distance;
                if (!Slab(origin.x, direction.x, centre.x, box.size.x / 2f, ref enter, ref exit) ||
                    !Slab(origin.y, direction.y, centre.y, box.size.y / 2f, ref enter, ref exit) || enter >= nearest)
                {
                    continue;
                }
                nearest = enter;
                hit.point = origin + direction * enter;
                hit.found = true;
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float exit)
        {
            float low = centre - half, high = centre + half;
            if (direction == 0f) { return origin >= low && origin <= high; }
            float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
