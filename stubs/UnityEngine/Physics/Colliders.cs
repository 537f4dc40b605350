// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider, Collider2D
// and Collision: colliders hold their Unity settings and give the physics stand-in their shape in
// world space (from the transform's position, rotation and scale); Collision is what
// OnCollisionEnter/Exit receive.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null; }
        }

        internal bool IsLive
        {
            get { return enabledValue && !isDestroyed && gameObject != null && gameObject.activeInHierarchy; }
        }

        // The collider's volume in world space; a plain collider has none beyond its position.
        internal virtual WorldShape Shape()
        {
            return new SphereShape(transform.position, 0f);
        }

        private void OnEnable()
        {
            PhysicsWorld.EnsureRunning();
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        internal override WorldShape Shape()
        {
            Vector3 scale = transform.lossyScale;
            float s = Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            return new SphereShape(transform.TransformPoint(center), radius * s);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override WorldShape Shape()
        {
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
            return new BoxShape(transform.TransformPoint(center), transform.rotation, half);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        // 0: X axis, 1: Y axis, 2: Z axis.
        public int direction { get; set; } = 1;

        internal override WorldShape Shape()
        {
            Vector3 scale = transform.lossyScale;
            float sx = Math.Abs(scale.x);
            float sy = Math.Abs(scale.y);
            float sz = Math.Abs(scale.z);
            Vector3 axis;
            float axisScale;
            float radiusScale;
            switch (direction)
            {
                case 0:
                    axis = Vector3.right;
                    axisScale = sx;
                    radiusScale = Math.Max(sy, sz);
                    break;
                case 2:
                    axis = Vector3.forward;
                    axisScale = sz;
                    radiusScale = Math.Max(sx, sy);
                    break;
                default:
                    axis = Vector3.up;
                    axisScale = sy;
                    radiusScale = Math.Max(sx, sz);
                    break;
            }
            float worldRadius = radius * radiusScale;
            float halfSegment = Math.Max(0f, height * axisScale * 0.5f - worldRadius);
            Vector3 worldCenter = transform.TransformPoint(center);
            Vector3 worldAxis = transform.rotation * axis;
            return new CapsuleShape(worldCenter - worldAxis * halfSegment, worldCenter + worldAxis * halfSegment, worldRadius);
        }
    }

    // 2D colliders take part in no simulation here (the game has none in its scenes).
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class Collision
    {
        internal Collision(Collider other, Vector3 relativeVelocity)
        {
            collider = other;
            rigidbody = other.attachedRigidbody;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }

        public Rigidbody rigidbody { get; private set; }

        public Vector3 relativeVelocity { get; private set; }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }
}
