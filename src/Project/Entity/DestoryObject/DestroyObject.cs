/*
 * Explodable scenery. TakeHit runs at most once: it turns off both colliders, damages each
 * DamageTaker on an overlapped collider by Power scaled by distance, and pushes nearby
 * rigidbodies. It then swaps the model to DestroyMesh or removes the model. Explode plays the
 * effects and dispatches Boom to the mediator. One second later it destroys the whole object, or
 * plays smoke and leaves the wreck when DestroyMesh is set. EnebleDestroyObject re-enables the
 * colliders, but _isExplode stays set, so no second explosion can happen.
 */
namespace Assets.Scripts.Project.Entity.DestoryObject
{
    using System.Collections;
    using Assets.Scripts.Project.Behaviour;
    using Assets.Scripts.Project.Entity.Gun;
    using Assets.Scripts.Project.Entity.Level;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityEngine.Serialization;

    public class DestroyObject : EventView
    {
        public ParticleSystem[] Effect;
        public ParticleSystem SmokeEffect;

        public string Id;

        const float Radius = 10.0f;
        const float Power = 300.0f;
        public SphereCollider ClickCollider;
        public GameObject Model;
        public Mesh DestroyMesh;
        private bool _isExplode;

        public void TakeHit()
        {
            if (_isExplode)
            {
                return;
            }
            _isExplode = true;
          
            this.ClickCollider.enabled = false;
            // Disabled before the overlap query, so OverlapSphere, which skips disabled colliders,
            // doesn't return this object's own collider.
            this.GetComponent<Collider>().enabled = false;

            var overlappedColliders = Physics.OverlapSphere(this.transform.position, Radius);

            for (var i = 0; i < overlappedColliders.Length; i++)
            {
                var obj = overlappedColliders[i];

                // Example: a collider 4 units away gives 1 - 4/10 = 0.6 and damage 300 * 0.6 =
                // 180; at more than 10 units the damage is 0.
                var decreaseValue = Power * CalculateExplosionValue(this.transform.position, obj.transform.position, Radius);

                var damageTaker = obj.gameObject.GetComponent<DamageTaker>();

                if (damageTaker != null)
                {
                    damageTaker.Damage(decreaseValue);
                }

                var rigidbody = obj.GetComponent<Rigidbody>();

                if (rigidbody != null)
                {
                    // Only rigidbodies on layer 23 are made non-kinematic here; any other
                    // kinematic body ignores the explosion force below.
                    if (rigidbody.gameObject.layer == 23)
                    {
                        rigidbody.isKinematic = false;
                    }

                    rigidbody.AddExplosionForce(Power, this.transform.position, Radius, 3.0f);
                }
            }

           

            if (DestroyMesh != null)
            {
                this.Model.GetComponent<MeshFilter>().mesh = DestroyMesh;
            }
            else
            {
                Destroy(this.Model);
            }

            this.StartCoroutine(this.Explode());
        }

        public void EnebleDestroyObject()
        {
            this.ClickCollider.enabled = true;
            this.GetComponent<Collider>().enabled = true;
        }

        private IEnumerator Explode()
        {
            for (int i = 0; i < Effect.Length; i++)
            {
                Effect[i].Play();
            }
            this.dispatcher.Dispatch(DestroyObjectMediatorEvent.Boom);
            yield return new WaitForSeconds(1f);
            // Repeats TakeHit's DestroyMesh check: without a wreck mesh the object is removed,
            // otherwise it stays and smokes.
            if (DestroyMesh == null)
            {
                Destroy(this.gameObject);
            }
            else
            {
                SmokeEffect.Play();
            }
        }

        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            float dist = (aTarget - aSource).magnitude;
            if (dist > aRange)
                return 0;
            return (1.0f - (dist / aRange));
        }
    }
}
