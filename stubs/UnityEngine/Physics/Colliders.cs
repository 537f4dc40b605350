// Stand-in for UnityEngine's Collider, SphereCollider, Collider2D and Collision: colliders hold
// their Unity settings and give the physics stand-in their shape in world space (from the
// transform's position, rotation and scale); Collision is what OnCollisionEnter/Exit receive.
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

    // 2D colliders take part in no simulation here (the game has none in its scenes).
    public class Collider2D : Behaviour
    {
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
            rigidbody = other.attachedRigidbody;
        }

        public Collider collider { get; private set; }

        public Rigidbody rigidbody { get; private set; }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }
    }
}
