// Stand-in for the Unity engine: box colliders and raycasts against them.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    // A box in the object's local space.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    // Carried by collision messages, which nothing placed receives.
    public class Collision
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // Tests every layer here, whereas Unity's default mask leaves out the Ignore Raycast
            // layer.
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, ~0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // The ray reaches maxDistance times the direction's length; a collider holding the origin
        // is not hit, and the point hit lies exactly on the face hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            if (direction.sqrMagnitude == 0f)
                return false;
            foreach (GameObject o in Engine.Objects())
            {
                if (!o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0)
                    continue;
                BoxCollider box = o.GetComponent<BoxCollider>();
                if (box == null)
                    continue;
                Transform t = o.transform;
                Vector3 lo = t.InverseTransformPoint(origin);
                Vector3 ld = t.InverseTransformPoint(origin + direction) - lo;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int face = -1;
                bool missed = false;
                for (int axis = 0; axis < 3 && !missed; axis++)
                {
                    float o1 = Get(lo, axis), d1 = Get(ld, axis);
                    float min = Get(box.center, axis) - Get(box.size, axis) / 2f, max = Get(box.center, axis) + Get(box.size, axis) / 2f;
                    if (d1 == 0f)
                    {
                        missed = o1 < min || o1 > max;
                        continue;
                    }
                    float t1 = (min - o1) / d1, t2 = (max - o1) / d1;
                    if (t1 > t2)
                    {
                        float swap = t1; t1 = t2; t2 = swap;
                    }
                    if (t1 > enter)
                    {
                        enter = t1;
                        face = axis;
                    }
                    exit = Math.Min(exit, t2);
                }
                // Unity normalises the direction first and compares maxDistance with the world
                // distance, so the two agree only for a unit direction.
                if (missed || face < 0 || enter < 0f || enter > exit || enter > maxDistance || enter >= best)
                    continue;
                best = enter;
                Vector3 local = lo + ld * enter;
                float half = Get(box.size, face) / 2f * (Get(ld, face) > 0f ? -1f : 1f);
                local = Set(local, face, Get(box.center, face) + half);
                hitInfo.collider = box;
                hitInfo.point = t.TransformPoint(local);
                hitInfo.distance = enter * direction.magnitude;
            }
            return hitInfo.collider != null;
        }

        private static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        private static Vector3 Set(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }
    }
}
