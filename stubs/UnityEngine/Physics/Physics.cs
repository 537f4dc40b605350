// Stand-in for UnityEngine.Physics and its query types (Ray, RaycastHit, QueryTriggerInteraction,
// ForceMode): ray and sphere queries tested against the enabled colliders that exist in the world
// (none by default), and the gravity the rigidbody step uses.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 originValue;
        private Vector3 directionValue;

        public Ray(Vector3 origin, Vector3 direction)
        {
            originValue = origin;
            directionValue = direction.normalized;
        }

        public Vector3 origin
        {
            get { return originValue; }
            set { originValue = value; }
        }

        public Vector3 direction
        {
            get { return directionValue; }
            set { directionValue = value.normalized; }
        }

        public override string ToString()
        {
            return "Origin: " + originValue + ", Dir: " + directionValue;
        }
    }

    public struct RaycastHit
    {
        internal Collider colliderValue;

        public Vector3 point { get; set; }

        public float distance { get; set; }

        public Collider collider
        {
            get { return colliderValue; }
        }

        public Transform transform
        {
            // This gives the hit collider's own transform. Unity's RaycastHit.transform gives the
            // attached rigidbody's transform when there is one, so for a child collider under a
            // rigidbody parent this stub yields the child and Unity yields the parent.
            get { return colliderValue != null ? colliderValue.transform : null; }
        }
    }

    /// <summary>
    /// Unity's QueryTriggerInteraction also has Ignore (value 1), which this stub leaves out. A
    /// query here skips triggers only through UseGlobal with queriesHitTriggers set to false, or
    /// through a layer mask.
    /// </summary>
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Collide = 2
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

        static Physics()
        {
            Engine.Resetting += () =>
            {
                gravity = DefaultGravity;
                queriesHitTriggers = true;
            };
        }

        public static Vector3 gravity { get; set; } = DefaultGravity;

        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in CastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        // ---- OverlapSphere ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in PhysicsWorld.LiveColliders())
            {
                if (!Passes(collider, layerMask, queryTriggerInteraction))
                {
                    continue;
                }
                Vector3 closest = collider.Shape().Closest(position);
                if ((closest - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        // ---- helpers ----

        private static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f)
            {
                return hits;
            }
            Vector3 dir = direction.normalized;
            foreach (Collider collider in PhysicsWorld.LiveColliders())
            {
                if (!Passes(collider, layerMask, queryTriggerInteraction))
                {
                    continue;
                }
                if (collider.Shape().Raycast(origin, dir, out float distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit
                    {
                        colliderValue = collider,
                        distance = distance,
                        point = origin + dir * distance
                    });
                }
            }
            return hits;
        }

        private static bool Passes(Collider collider, int layerMask, QueryTriggerInteraction query)
        {
            if ((layerMask & (1 << collider.gameObject.layer)) == 0)
            {
                return false;
            }
            if (collider.isTrigger)
            {
                return query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            }
            return true;
        }
    }
}
