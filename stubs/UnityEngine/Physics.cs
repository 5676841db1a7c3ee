// A plain stand-in for the Unity engine: plain 2D bodies and queries, the camera's ray and 3D box raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's 2D and 3D physics queries, with some differences from Unity. Circle
    /// radius ignores transform scale. Linecast tests 65 evenly spaced samples and reports the
    /// first sampled point rather than the exact contact. ScreenPointToRay always projects
    /// orthographically from the camera position, not from the near plane. Physics.Raycast treats
    /// each BoxCollider as an axis-aligned box at its transform position and ignores rotation,
    /// scale and other 3D colliders.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;

        public void AddForce(Vector2 force) => velocity += force / mass * Host.Step;

        internal void Move(float dt)
        {
            transform.position += (Vector3)velocity * dt;
            transform.rotation *= Quaternion.Euler(0f, 0f, angularVelocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 center => transform.position;

        internal abstract bool Overlaps(Vector2 point, float radius);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Overlaps(Vector2 point, float r) => (point - center).magnitude <= radius + r;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override bool Overlaps(Vector2 point, float r)
        {
            var nearest = new Vector2(Math.Clamp(point.x, center.x - size.x / 2, center.x + size.x / 2), Math.Clamp(point.y, center.y - size.y / 2, center.y + size.y / 2));
            return (point - nearest).magnitude <= r;
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Vector2 anchor, connectedAnchor;
        public bool enableCollision;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Vector2 relativeVelocity { get; }

        // The host's: the engine's physics reports a contact with this.
        public Collision2D(Collider2D collider, Vector2 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(object, object)> ignored = new HashSet<(object, object)>();

        static IEnumerable<Collider2D> Colliders => Object.FindObjectsOfType<Collider2D>().Reverse().Where(c => c.enabled);

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => ignored.Add((collider1, collider2));

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.Add((layer1, layer2));

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => ignored.Contains((collider1, collider2)) || ignored.Contains((collider2, collider1));

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircleAll(point, radius).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders.Where(c => c.Overlaps(point, radius)).ToArray();

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var colliders = Colliders.Where(c => (layerMask >> c.gameObject.layer & 1) != 0).ToList();
            for (int i = 0; i <= 64; i++)
            {
                var point = start + (end - start) * (i / 64f);
                var hit = colliders.FirstOrDefault(c => c.Overlaps(point, 0f));
                if (hit != null)
                    return new RaycastHit2D { collider = hit, point = point };
            }
            return default;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = 2f * orthographicSize / Screen.height;
            var offset = new Vector3((pos.x - Screen.width / 2f) * unit, (pos.y - Screen.height / 2f) * unit);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            float best = float.MaxValue;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                float near = 0f, far = float.MaxValue;
                for (int a = 0; a < 3 && near <= far; a++)
                {
                    float o = ray.origin[a], d = ray.direction[a], low = box.transform.position[a] - box.size[a] / 2, high = low + box.size[a];
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < low || o > high)
                            far = -1f;
                        continue;
                    }
                    float t1 = (low - o) / d, t2 = (high - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                    best = near;
            }
            // On a miss the point lies float.MaxValue along the ray, where Unity leaves hitInfo at
            // its default.
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * best };
            return best < float.MaxValue;
        }
    }
}
