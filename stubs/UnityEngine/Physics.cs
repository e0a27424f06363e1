// Stand-in for UnityEngine's colliders and Physics (plain, for running the scripts off-device): ray casts against
// axis-aligned boxes; no simulation runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>
        /// Colliders other than BoxCollider are never hit, unlike Unity, where every collider type
        /// takes part in ray casts.
        /// </summary>
        internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        // Slab test; a ray starting inside the box does not hit it, as in Unity.
        internal override bool Raycast(Ray ray, out float distance)
        {
            // The box ignores the object's rotation, unlike Unity's, which turns with it.
            Vector3 c = transform.position + center, half = Vector3.Scale(size, transform.lossyScale) / 2;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] mid = { c.x, c.y, c.z }, ext = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float lo = mid[i] - ext[i], hi = mid[i] + ext[i];
                if (d[i] == 0)
                {
                    if (o[i] < lo || o[i] > hi) return false;
                    continue;
                }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near >= 0 && near <= far;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
        public Vector3 point;
        public float distance;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;

        public Collision(Vector3 relativeVelocity) { this.relativeVelocity = relativeVelocity; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        // The nearest enabled collider of an active scene object on the ray.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject root in GameObject.scene.Where(go => go.transform.parent == null).ToList())
                foreach (Collider c in root.GetComponentsInChildren<Collider>())
                    if (c.enabled && c.Raycast(ray, out float d) && d <= maxDistance && (!hit || d < hitInfo.distance))
                    {
                        hit = true;
                        hitInfo = new RaycastHit { collider = c, transform = c.transform, point = ray.origin + ray.direction * d, distance = d };
                    }
            return hit;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add((collider1, collider2)); }
    }
}
