// A plain stand-in for Unity's transforms, physics and camera (UnityEngine), not the real engine. There is
// no simulation and no hierarchy maths: a collider is a box of its transform's localScale around its
// position, rays are cast against those boxes, and the camera is a pinhole on a 1920 x 1080 screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent;

        public Vector3 eulerAngles => rotation.eulerAngles;
        /// <summary>
        /// This equals eulerAngles even with a parent, since no parent rotation is composed. In
        /// Unity it is relative to the parent.
        /// </summary>
        public Vector3 localEulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(Vector3 axis, float angle, Space relativeTo) =>
            rotation = relativeTo == Space.World ? Quaternion.AngleAxis(angle, axis) * rotation : rotation * Quaternion.AngleAxis(angle, axis);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Collider : Component
    {
        public bool enabled = true;

        // The distance at which the ray enters this collider's box, or null when it misses or starts inside.
        internal float? Intersect(Ray ray)
        {
            // The box ignores the transform's rotation and any parent, unlike a Unity collider,
            // which turns with its object.
            Vector3 centre = transform.position, size = transform.localScale;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            bool Slab(float origin, float direction, float middle, float extent)
            {
                var half = Math.Abs(extent) / 2;
                if (direction == 0)
                    return Math.Abs(origin - middle) <= half;
                float a = (middle - half - origin) / direction, b = (middle + half - origin) / direction;
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
                return true;
            }
            var meets = Slab(ray.origin.x, ray.direction.x, centre.x, size.x)
                && Slab(ray.origin.y, ray.direction.y, centre.y, size.y)
                && Slab(ray.origin.z, ray.direction.z, centre.z, size.z);
            return meets && near >= 0 && near <= far ? near : null;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public float drag;
        public Vector3 velocity;

        /// <summary>
        /// The change goes straight into velocity with no mass or time step, where Unity applies it
        /// as a force to the body.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var away = transform.position - explosionPosition;
            if (away.magnitude <= explosionRadius)
                velocity += away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius));
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class FixedJoint : Joint { }

    public class SpringJoint : Joint { }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            var along = Vector3.Dot(ray.direction, normal);
            enter = along == 0 ? 0 : -(Vector3.Dot(ray.origin, normal) + distance) / along;
            return enter > 0;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public struct RaycastHit
    {
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// queryTriggerInteraction is ignored, since no collider is a trigger in this stub.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled && (layerMask & 1 << collider.gameObject.layer) != 0
                    && collider.Intersect(ray) is float distance && distance <= maxDistance)
                    hits.Add(new RaycastHit { distance = distance, collider = collider });
            }
            return hits.ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            // The mask ~0 takes every layer, where Unity's default Linecast mask leaves out the
            // Ignore Raycast layer.
            var hits = RaycastAll(new Ray(start, end - start), Vector3.Distance(start, end), ~0);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        // A 60 degree vertical field of view.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var tan = (float)Math.Tan(Math.PI / 6);
            var turn = transform.rotation;
            return new Ray(transform.position, turn * Vector3.forward
                + turn * Vector3.right * ((pos.x - 960) / 540 * tan) + turn * Vector3.up * ((pos.y - 540) / 540 * tan));
        }
    }
}
