/*
 * Drives a NavMeshAgent and a child Animator. Move and Stop set agent destinations, and Update
 * feeds the animator a Speed value from the agent's velocity. Init fills _agent and _animator and
 * is called from Start, so the other methods need it to have run first. AgentSpeed can be set
 * earlier: the value is stored and Init applies it. Look and TurnBack turn only part of the way
 * per call, so they are meant to be called every frame.
 */
using UnityEngine;
using UnityEngine.AI;

using Assets.Scripts.Project.Entity.Level;

namespace Assets.Scripts.Project.Behaviour
{
    public class MoveBehaviour : MonoBehaviour
    {
        private NavMeshAgent _agent;
        public float velocity;

        private Animator _animator;

        private float _speed;
        
        /// <summary>
        /// Speed applied to the agent by Init and by the AgentSpeed setter.
        /// </summary>
        public float _agentSpeed;

        public float AgentSpeed
        {
            get { return _agentSpeed; }
            // Before Init, _agent is null and only the stored value changes.
            set
            {
                _agentSpeed = value;
                if (_agent != null)
                {
                    _agent.speed = _agentSpeed;
                }
            }
        }

        [JetBrains.Annotations.UsedImplicitlyAttribute]
        private void Start()
        {
            Init();
        }

        
        public void Init()
        {
            _agent = GetComponent<NavMeshAgent>();
            //Fix Bug
            if (! _agent.isOnNavMesh)
            {
                // Re-enabling an agent that is off the NavMesh makes Unity try again to place it
                // on one.
                _agent.enabled = false;
                _agent.enabled = true;
            }
            _agent.speed = _agentSpeed;
            _animator = GetComponentInChildren<Animator>();
        }

        public float GetVelocity()
        {
            // Also stores the result in the public velocity field.
            return velocity = _agent.velocity.magnitude;
        }
        
        public void Greet()
        {
            Stop();
            // Needs LevelCamera.main to exist.
            transform.LookAt(LevelCamera.main.transform);
            _animator.SetTrigger("Greet");
        }

        public void Captured()
        {
            _animator.SetBool("Captured", true);
        }

        public void Free()
        {
            _animator.SetBool("Captured", false);
        }

        public void Move(Vector3 target)
        {
            _agent.SetDestination(target);
        }

        public void Stop()
        {
            // Setting the destination to the current position keeps the agent enabled and
            // unpaused, so a later Move needs no extra call.
            _agent.SetDestination(transform.position);
        }

        public void SpeedUp(float speed)
        {
            // Changes only the agent, not _agentSpeed, so the AgentSpeed getter still returns the
            // earlier value.
            _agent.speed = speed;
        }

        public void Look(Vector3 target)
        {
            Vector3 relativePos = (target - transform.position).normalized;

            Quaternion rotation = Quaternion.LookRotation(relativePos);
            // Each call covers a fraction of the remaining angle; at 60 fps that is 10/60, about
            // one sixth per frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 10);
        }
        
        public void TurnBack()
        {
            // The goal is recomputed from the current facing on every call, so it keeps moving
            // while the body turns.
            var opposite = transform.forward * -1;

            Quaternion rotation = Quaternion.LookRotation(opposite);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 10);
        }

        [JetBrains.Annotations.UsedImplicitlyAttribute]
        private void Update()
        {
            //calculate speed var for animator
            _speed = _agent.velocity.magnitude / _agent.speed;
            if (_speed < 0.01)
            {
                _speed = 0;
            }

            // Usually between 0 and 1; for example, velocity 1.5 with agent speed 3 gives 0.5.
            _animator.SetFloat("Speed",_speed);
        }
    }
}
