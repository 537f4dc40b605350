// Stand-in for UnityEngine.AI's NavMeshAgent, NavMesh, NavMeshPath and NavMeshHit. There is no
// baked mesh: the whole world is walkable, so a path is the straight line to its end, a sampled
// position is the position itself, and an agent walks straight to its destination at its speed
// (turning toward its heading at its angular speed) in its own Update.
using System;

namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        private Vector3[] cornersValue = new Vector3[0];

        public Vector3[] corners
        {
            get { return (Vector3[])cornersValue.Clone(); }
        }

        internal void SetStraight(Vector3 from, Vector3 to)
        {
            cornersValue = new[] { from, to };
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }
            path.SetStraight(sourcePosition, targetPosition);
            return true;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 destinationValue;

        public float speed { get; set; } = 3.5f;

        public float angularSpeed { get; set; } = 120f;

        public float stoppingDistance { get; set; }

        public bool updateRotation { get; set; } = true;

        public bool isStopped { get; set; }

        public bool hasPath { get; private set; }

        public Vector3 velocity { get; set; }

        // Placed on the mesh whenever it is enabled on an active object: the whole world is walkable.
        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            destinationValue = target;
            hasPath = true;
            return true;
        }

        private void OnDisable()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            if (!hasPath || isStopped || dt <= 0f)
            {
                if (dt > 0f)
                {
                    velocity = Vector3.zero;
                }
                return;
            }
            Vector3 position = transform.position;
            Vector3 toTarget = destinationValue - position;
            float distance = toTarget.magnitude;
            float travel = Math.Min(speed * dt, Math.Max(0f, distance - stoppingDistance));
            if (travel <= 1e-6f)
            {
                velocity = Vector3.zero;
                if (distance <= Math.Max(stoppingDistance, 1e-4f))
                {
                    hasPath = false;
                }
                return;
            }
            Vector3 heading = toTarget / distance;
            transform.position = position + heading * travel;
            velocity = heading * (travel / dt);
            Vector3 flat = new Vector3(heading.x, 0f, heading.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
            if (distance - travel <= Math.Max(stoppingDistance, 1e-4f))
            {
                // Arrived: the path is done and the agent stands still from the next frame.
                hasPath = false;
            }
        }
    }
}
