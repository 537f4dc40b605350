/*
 * Mine that goes off when a collider tagged EnemyTrooper, Trooper or Civil enters its trigger, or
 * when TakeHit is called directly, as the grenade does. TakeHit plays the effect, hides the model
 * and disables the sphere collider. It then damages tagged colliders within Radius and pushes
 * their rigidbodies, and after ExplosionTime the mine destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Gun
{
    public class Mine : EventView
    {
        private const float Radius = 5f;
        private const float ExplosionTime = 2f;
        private readonly List<string> _effectedTagList = new List<string>{"EnemyTrooper", "Trooper", "Civil"};

        public ParticleSystem ExplosionEffect;
        public float Power = 2000f;
        public bool Special;
        public GameObject Model;
        
        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (!_effectedTagList.Contains(other.gameObject.tag))
                return;
            TakeHit();
        }

        public void TakeHit()
        {
            ExplosionEffect.Play();
            Model.SetActive(false);
            // Disabling the trigger stops further entries from calling TakeHit again.
            GetComponent<SphereCollider>().enabled = false;
            var colliders = Physics.OverlapSphere(transform.position, Radius);
            foreach (var col in colliders)
            {
                // Colliders without one of these tags, scenery included, get neither damage nor
                // force.
                if (!_effectedTagList.Contains(col.gameObject.tag))
                    continue;
                // Example: with Power 2000 and Radius 5, a target 2.5 away takes 2000 * (1 - 0.5)
                // = 1000 damage; beyond 5 the factor is 0.
                var distValue = Power * CalculateExplosionValue(transform.position, col.transform.position, Radius);

                DamageTaker taker = col.gameObject.GetComponent<DamageTaker>();
                if (taker != null)
                {
                    taker.Damage(distValue);
                }

                if (Special)
                {
                    return;
                }
                
                Rigidbody rb = col.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // The same Power serves as the explosion force, with an upward modifier of 3.
                    rb.AddExplosionForce(Power, transform.position, Radius, 3.0f);
                }
            }

            StartCoroutine(Explode());
        }

        IEnumerator Explode()
        {
            yield return new WaitForSeconds(ExplosionTime);
            Destroy(gameObject);
        }
        
        /// <summary>
        /// Linear falloff from 1 at the centre to 0 at aRange.
        /// </summary>
        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            var distance = (aTarget - aSource).magnitude;
            if (distance > aRange)
                return 0;
            return 1 - distance / aRange;
        }
        
        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawIcon(transform.position, "mine.png", false);
        }
    }
}
