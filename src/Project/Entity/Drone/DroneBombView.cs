/*
 * A bomb the drone drops. Its first collision calls Explode, which damages DamageTakers within
 * _radius by _damage scaled by distance. It also calls TakeHit on any DestroyObject among a hit
 * collider's parents and on any Mine on it, hides the model, triggers the camera's explosion
 * reaction and plays the effect. Two seconds later ResetPos restores the start pose and the
 * kinematic, gravity-free state and deactivates the bomb, ready for DroneView to release it again.
 */
namespace Assets.Scripts.Project.Entity.Drone
{
    using System.Collections;
    using Assets.Scripts.Project.Behaviour;
    using Assets.Scripts.Project.Entity.DestoryObject;
    using Assets.Scripts.Project.Entity.Gun;
    using Assets.Scripts.Project.Entity.Level;
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class DroneBombView : EventView
    {
        private Rigidbody _rigidbody;
        private Vector3 _firstLocalPos;

        public ParticleSystem Effect;
        public GameObject Model;
        private bool _exploding;
        private float _radius = 6.0f;
        private float _damage = 100.0f;

        [UsedImplicitlyAttribute]
        protected override void Start()
        {
            this._rigidbody = this.GetComponent<Rigidbody>();
            // Captured once; ResetPos returns the bomb to this local position after every
            // explosion.
            this._firstLocalPos = this.transform.localPosition;
        }

        [UsedImplicitlyAttribute]
        private void OnCollisionEnter(Collision other)
        {
            // _exploding blocks further collisions from exploding again until ResetPos clears it.
            if (!this._exploding)
            {
                this.Explode();
            }
        }

        private IEnumerator ResetPos()
        {
            yield return new WaitForSeconds(2);
            this.transform.localPosition = this._firstLocalPos;
            this.Model.SetActive(true);
            this.Effect.Clear();
            this.transform.localRotation = Quaternion.identity;
            this._exploding = false;
            // Back to kinematic with no gravity, which is the state DroneView's SendBombs changes
            // when it releases the bombs.
            this._rigidbody.isKinematic = true;
            this._rigidbody.useGravity = false;
            this._rigidbody.velocity = Vector3.zero;
            this._rigidbody.angularVelocity = Vector3.zero;
            // Deactivated last; DroneView.GoToTarget activates it again for the next run.
            this.gameObject.SetActive(false);
        }

        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            var dist = (aTarget - aSource).magnitude;
            return dist > aRange ? 0 : 1.0f - (dist / aRange);
        }

        private void Explode()
        {
            this._exploding = true;
            var position = this.transform.position;
            var overlappedColliders = Physics.OverlapSphere(position, this._radius);

            foreach (var overLapColl in overlappedColliders)
            {
                var damageTaker = overLapColl.gameObject.GetComponent<DamageTaker>();

                if (damageTaker != null)
                {
                    // Example: a target 3 units away gives 1 - 3/6 = 0.5, so 100 * 0.5 = 50
                    // damage.
                    var decreaseValue = this._damage * CalculateExplosionValue(this.transform.position, overLapColl.transform.position, this._radius);
                    damageTaker.Damage(decreaseValue);
                }

                // GetComponentInParent also searches parents, so any child collider of a
                // DestroyObject sets it off; TakeHit ignores repeat calls.
                var destroyObject = overLapColl.gameObject.GetComponentInParent<DestroyObject>();

                if (destroyObject != null)
                {
                    destroyObject.TakeHit();
                }

                var mine = overLapColl.gameObject.GetComponent<Mine>();

                if (mine != null)
                {
                    mine.TakeHit();
                }
            }
            this.Model.SetActive(false);
            LevelCamera.main.GetComponentInParent<LevelCameraMediator>().OnExplosion();
            Effect.Play();
            this.StartCoroutine(this.ResetPos());
        }
    }
}
