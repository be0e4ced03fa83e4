// Plain stand-in for the Unity engine API, written from this project's calls: box colliders,
// rigidbodies, raycasts and trigger messages. Boxes are axis-aligned (rotation is ignored).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        // Frozen axes keep their value.
        public void MovePosition(Vector3 target)
        {
            Vector3 now = transform.position;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) target.x = now.x;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) target.y = now.y;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) target.z = now.z;
            transform.position = target;
        }
    }

    public class Collider : Component
    {
        private bool m_enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        internal virtual bool Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 mid = transform.position + Vector3.Scale(center, scale);
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = mid - half;
            max = mid + half;
            return true;
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders(List<GameObject> live)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in live)
            {
                foreach (Component c in go.m_components) if (c is Collider col && col.enabled) list.Add(col);
            }
            return list;
        }

        // The nearest enabled collider on an active object whose layer is in the mask; a ray that
        // starts inside a box does not hit it.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider col in Colliders(Engine.LiveObjects()))
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0 || !col.Bounds(out Vector3 min, out Vector3 max)) continue;
                float near = 0f, far = float.MaxValue;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis);
                    float lo = Axis(min, axis), hi = Axis(max, axis);
                    if (Math.Abs(d) < 1e-6f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                bool inside = Contains(min, max, ray.origin);
                if (miss || inside || near > maxDistance || near >= best) continue;
                best = near;
                hitInfo.collider = col;
                hitInfo.distance = near;
                hitInfo.point = ray.origin + ray.direction * near;
            }
            return hitInfo.collider != null;
        }

        private static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        private static bool Contains(Vector3 min, Vector3 max, Vector3 p)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        private static bool HasBody(Collider col) { return col.GetComponentInParent<Rigidbody>() != null; }

        // After FixedUpdate: a trigger that starts or stops overlapping a collider with a rigidbody
        // sends OnTriggerEnter / OnTriggerExit to both objects.
        internal static void UpdateTriggers(List<GameObject> live)
        {
            List<Collider> all = Colliders(live);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in all)
            {
                if (!trigger.isTrigger || !trigger.Bounds(out Vector3 tMin, out Vector3 tMax)) continue;
                foreach (Collider other in all)
                {
                    // Only the other collider's rigidbody counts here, so a trigger with a body
                    // that touches a collider without one sends nothing. Unity sends the messages
                    // when either side has a rigidbody.
                    if (other.gameObject == trigger.gameObject || !HasBody(other) || !other.Bounds(out Vector3 oMin, out Vector3 oMax)) continue;
                    bool overlap = tMin.x <= oMax.x && tMax.x >= oMin.x && tMin.y <= oMax.y && tMax.y >= oMin.y && tMin.z <= oMax.z && tMax.z >= oMin.z;
                    if (overlap) now.Add((trigger, other));
                }
            }
            // No OnTriggerStay is sent here; Unity sends it on every physics step while the
            // overlap lasts.
            foreach ((Collider trigger, Collider other) in now)
            {
                if (s_contacts.Contains((trigger, other))) continue;
                Engine.SendToObject(trigger.gameObject, "OnTriggerEnter", other);
                Engine.SendToObject(other.gameObject, "OnTriggerEnter", trigger);
            }
            foreach ((Collider trigger, Collider other) in s_contacts)
            {
                // A pair whose collider is gone or switched off is dropped without a message.
                if (now.Contains((trigger, other)) || !all.Contains(trigger) || !all.Contains(other)) continue;
                Engine.SendToObject(trigger.gameObject, "OnTriggerExit", other);
                Engine.SendToObject(other.gameObject, "OnTriggerExit", trigger);
            }
            s_contacts = now;
        }
    }
}
