/*
 * Fires a short burst of bullets at a point, but only when there is clear line of sight. Fire
 * casts a ray toward the target, and StartFire runs only if the nearest hit is on the
 * EnemyCollider, Trooper or Enemy layer. StartFire turns the body to the target, plays the Shoot
 * animation, then fires AttackCount shots with random spread through Bullet.Get. While a burst
 * runs, _firing blocks new calls and the NavMeshAgent cannot turn. Dead raises a flag that the
 * burst checks around every wait: it then plays the Die animation and stops firing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Entity.Gun;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Entity.Trooper;

using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

using UnityEngine;
using UnityEngine.AI;

using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Behaviour
{
    public class FireBehaviour : EventView, IMortal
    {
        /// <summary>
        /// Bullets spawn from GunPoint and each shot's spread is written into its rotation. The
        /// line-of-sight ray starts 3 units above it.
        /// </summary>
        public Transform GunPoint;

        public string ClipName;
        [JetBrains.Annotations.UsedImplicitlyAttribute]
        public int AttackCount = 3;
        [JetBrains.Annotations.UsedImplicitlyAttribute]
        public float AttackRange = 5f;
        /// <summary>
        /// Seconds waited before each shot, and also added to the cooldown at the end of a burst.
        /// </summary>
        [JetBrains.Annotations.UsedImplicitlyAttribute]
        public float AttackSpeed = 0.2f;
        /// <summary>
        /// Largest spread in degrees, drawn separately for pitch and yaw on every shot.
        /// </summary>
        public float Accuracy = 6;
        [JetBrains.Annotations.UsedImplicitlyAttribute]
        public float Damage = 2f;
        private Animator _animator;
        /// <summary>
        /// Keyed by this object's tag. The lookup in StartFire throws for any tag other than the
        /// two listed, so the object must carry one of them.
        /// </summary>
        private Dictionary<string, BulletType> _typeMap;
        /// <summary>
        /// Set when a burst starts. It is cleared only at the normal end of StartFire or by Alive,
        /// and while it is set Fire returns at once.
        /// </summary>
        private bool _firing;
        private bool _dead;
        private Vector3 _direction;
        private float TransitionDuration = 0.1f;
        public GameObject FireEffect;
        private NavMeshAgent _agent;
        public SkillType SkillType;

        private bool active = false;

        protected override void Start()
        {
            base.Start();
            _agent = GetComponent<NavMeshAgent>();
            _typeMap = new Dictionary<string, BulletType> {
                    {"Trooper", BulletType.Trooper},
                    {"EnemyTrooper", BulletType.Enemy}
            };
            _animator = GetComponentInChildren<Animator>();
        }

        public void Fire(Vector3 target)
        {
            if(_firing)
                return;

            RaycastHit hit;
            var rayOrigin = new Vector3(GunPoint.position.x, GunPoint.position.y + 3f, GunPoint.position.z);
            // Ground and Other are in the mask so they can stop the ray; a hit on either counts as
            // blocked line of sight.
            int layerMask = LayerMask.GetMask("EnemyCollider", "Trooper", "Other", "Ground", "Enemy");
            Debug.DrawRay(rayOrigin, target - rayOrigin, Color.blue, 10f);
            var ray = new Ray(rayOrigin, target - rayOrigin);
            // A ray that hits nothing leaves active false, so a miss never fires.
            active = false;
            if (Physics.Raycast(ray, out hit, 1000f, layerMask))
            {
                // Only the nearest hit is judged, so a target behind a wall or the ground is not
                // fired at.
                if (hit.transform.gameObject.layer == LayerMask.NameToLayer("EnemyCollider") ||
                    hit.transform.gameObject.layer == LayerMask.NameToLayer("Trooper") || 
                    hit.transform.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                {
                    active = true;
                }
                else
                {
                    active = false;
                }
            }
            if (active)
            {
                StopCoroutine(StartFire(target));
                StartCoroutine(StartFire(target));
                _firing = true;
                // With angular speed 0 the agent cannot rotate the body, which leaves LookAt in
                // control during the burst. The speed goes back to 1000 at the end of StartFire or
                // in Alive.
                _agent.angularSpeed = 0;
            }
        }

        private IEnumerator StartFire(Vector3 target)
        {
            transform.LookAt(target);
            _animator.SetBool("Shoot", true);

            // Dead is checked before and after every wait, so a death during a burst stops the
            // shots that remain.
            if (DeadInner())
                yield break;

            yield return new WaitForSeconds(TransitionDuration);

            if (DeadInner())
                yield break;

            for (var i = 0; i < AttackCount; i++)
            {
                _direction = target - GunPoint.position;
                // Example: with Accuracy 6, each shot's direction is turned by a random angle in
                // [-6, 6] degrees about X and another about Y, away from the straight line to the
                // target.
                _direction = Quaternion.Euler(UnityEngine.Random.Range(-Accuracy, Accuracy), UnityEngine.Random.Range(-Accuracy, Accuracy), 0) * _direction.normalized;
                GunPoint.rotation = Quaternion.LookRotation(_direction);

                transform.LookAt(target);
                yield return new WaitForSeconds(AttackSpeed);

                if (DeadInner())
                    yield break;

                // Stopping before Play restarts the muzzle effect from its beginning on each shot,
                // even if the previous one is still playing.
                FireEffect.GetComponent<ParticleSystem>().Stop();
                FireEffect.GetComponent<ParticleSystem>().Play();
                // The bullet type follows this object's tag, so the same component serves both
                // sides.
                Bullet.Get(GunPoint, Damage, AttackRange, 40, _typeMap[gameObject.tag], ClipName,SkillType);
            }

            _animator.SetBool("Shoot", false);
            // Example with the defaults: 0.1 + 0.2 = 0.3 s pass after Shoot is cleared before
            // turning comes back and a new burst can start.
            yield return new WaitForSeconds(TransitionDuration + AttackSpeed);
            _agent.angularSpeed = 1000;
            _firing = false;
        }

        /// <summary>
        /// Returns true once Dead has been called. On the way it switches the animator from Shoot
        /// to Die, so the caller only has to end the coroutine.
        /// </summary>
        private bool DeadInner()
        {
            if (_dead)
            {
                _animator.SetBool("Shoot", false);
                _animator.SetBool("Die", true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only raises the flag. A running burst notices it at its next check, after the wait it is
        /// in.
        /// </summary>
        public void Dead()
        {
            _dead = true;
        }

        /// <summary>
        /// Also clears _firing and gives the agent back its turn rate, because a burst aborted by
        /// death never reaches the end of StartFire.
        /// </summary>
        public void Alive()
        {
            _dead = false;
            _firing = false;
            if (_agent != null)
            {
                _agent.angularSpeed = 1000;
            }
        }

        public void Damaged()
        {
            
        }
    }
}
