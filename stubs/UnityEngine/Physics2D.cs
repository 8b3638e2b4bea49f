// Stand-in for Unity's 2D physics: box colliders, bodies moved each frame, raycasts. Triggers are
// found by Engine's frame loop.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        Vector2? target;

        public void MovePosition(Vector2 position) => target = position;

        /// <summary>
        /// Moves only by velocity or to the MovePosition target. Unlike Unity, there is no gravity
        /// and colliders never push bodies apart.
        /// </summary>
        internal void Step()
        {
            Vector3 position = transform.position;
            Vector3 next = target ?? position + velocity * Time.deltaTime;
            transform.position = new Vector3(next.x, next.y, position.z);
            target = null;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Bounds bounds => new Bounds(transform.position, new Vector3(0f, 0f));
        internal bool Overlaps(Collider2D other) => bounds.Intersects(other.bounds);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;
        /// <summary>
        /// Size and offset are used as given. Unity scales them by the transform.
        /// </summary>
        internal override Bounds bounds => new Bounds(transform.position + offset, size);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        /// <summary>Every collider the segment touches, nearest first, those it starts in included.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 unit = direction * (1f / direction.magnitude);
            return Engine.Live<Collider2D>()
                .Select(c => new RaycastHit2D { collider = c, distance = Entry(c.bounds, origin, unit, distance) })
                .Where(h => h.distance >= 0f).OrderBy(h => h.distance).ToArray();
        }

        // Where the segment enters the box, or -1 when it misses.
        static float Entry(Bounds box, Vector2 origin, Vector2 unit, float distance)
        {
            float near = 0f, far = distance;
            float[] start = { origin.x, origin.y }, step = { unit.x, unit.y }, min = { box.min.x, box.min.y }, max = { box.max.x, box.max.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(step[axis]) < 1e-6f)
                {
                    if (start[axis] < min[axis] || start[axis] > max[axis])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (min[axis] - start[axis]) / step[axis], t2 = (max[axis] - start[axis]) / step[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }
    }
}
