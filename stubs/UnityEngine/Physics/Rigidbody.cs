// Stand-in for UnityEngine.Rigidbody: a body the physics stand-in moves each frame by its velocity
// (plus gravity and the forces added since the last step) unless it is kinematic; it also turns
// by its angular velocity. There is no contact response: bodies pass through colliders.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private Vector3 pendingForce;
        private Vector3 pendingAcceleration;

        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public float mass { get; set; } = 1f;

        public float drag { get; set; }

        public float angularDrag { get; set; } = 0.05f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force:
                    pendingForce += force / m;
                    break;
                case ForceMode.Acceleration:
                    pendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    velocity += force / m;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
            }
        }

        // Pushes away from the explosion (lowered by upwardsModifier), fading linearly to nothing at
        // the radius; a body beyond the radius is not touched.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 bodyPosition = transform.position;
            Vector3 offset = bodyPosition - explosionPosition;
            float distance = offset.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 direction = (bodyPosition - from).normalized;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(direction * (explosionForce * falloff), mode);
        }

        private void OnEnable()
        {
            PhysicsWorld.EnsureRunning();
        }

        internal void Integrate(float dt)
        {
            if (isKinematic || gameObject == null || !gameObject.activeInHierarchy)
            {
                pendingForce = Vector3.zero;
                pendingAcceleration = Vector3.zero;
                return;
            }
            Vector3 acceleration = pendingForce + pendingAcceleration + (useGravity ? Physics.gravity : Vector3.zero);
            pendingForce = Vector3.zero;
            pendingAcceleration = Vector3.zero;
            Vector3 v = velocity + acceleration * dt;
            if (drag > 0f)
            {
                v *= Math.Max(0f, 1f - drag * dt);
            }
            velocity = v;
            transform.position = transform.position + v * dt;
            Vector3 w = angularVelocity;
            if (angularDrag > 0f)
            {
                w *= Math.Max(0f, 1f - angularDrag * dt);
                angularVelocity = w;
            }
            // Angular speed is not capped here. Unity limits it to Rigidbody.maxAngularVelocity, 7
            // radians per second by default, so a fast spin turns further per step in this stub.
            float speed = w.magnitude;
            if (speed > 1e-6f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
            }
        }
    }
}
