/*
 * Flies a drone over a target and drops its bombs. GoToTarget places the drone 100 units back from
 * the target along the StartAngle direction, turns it toward the target and pushes it forward.
 * SendBombs then releases each bomb with a short random gap, and three seconds later ResetDrone
 * returns the drone to where it started. _attacking blocks a new run until then.
 */
namespace Assets.Scripts.Project.Entity.Drone
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class DroneView : EventView
    {
        public GameObject DroneObject;
        private Vector3 _firstLocalPos;
        public List<Rigidbody> BombsRigidbodies;
        private Rigidbody _rigidbody;
        private bool _attacking;

        [Range(0,360)]
        public float StartAngle;
        
        [UsedImplicitly]
        protected override void Start()
        {
            this._rigidbody = this.GetComponent<Rigidbody>();
        }

        private Vector2 RadianToVector2(float radian)
        {
            return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
        }

        private Vector2 DegreeToVector2(float degree)
        {
            return RadianToVector2(degree * Mathf.Deg2Rad);
        }
        
        public void GoToTarget(Vector3 target)
        {
            if (this._attacking)
            {
                return;
            }
            this.DroneObject.SetActive(true);
            foreach (Rigidbody bombRigidbody in BombsRigidbodies)
            {
                bombRigidbody.gameObject.SetActive(true);
            }

            this._attacking = true;
            // Saved on every run, so ResetDrone returns the drone to where it stood before this
            // strike.
            this._firstLocalPos = this.transform.localPosition;
            // StartAngle 0 gives direction (1, 0) and offset (100, 0), placing the drone 100 units
            // toward -x from the target; 90 places it 100 units toward -z.
            var offset = this.DegreeToVector2(StartAngle) * 100;
            this.gameObject.transform.localPosition =new Vector3(target.x - offset.x,transform.localPosition.y,target.z -offset.y);
           this.gameObject.transform.LookAt(target);
           // Keeps only the y and z angles from LookAt and zeroes pitch, so the drone flies level
           // toward the target.
           this.gameObject.transform.eulerAngles = new Vector3(0, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);
            this._rigidbody.AddForce(transform.forward * 2000f);
            this.StartCoroutine(this.SendBombs());
        }

        private IEnumerator SendBombs()
        {
            yield return new WaitForSeconds(1.8f);

            foreach (Rigidbody bombRigidbody in BombsRigidbodies)
            {
                bombRigidbody.isKinematic = false;
                bombRigidbody.useGravity = true;
                bombRigidbody.AddForce(this.transform.forward * 1000);
                // Each gap between drops is a random float from 0.005 to 0.1 seconds.
                yield return new WaitForSeconds(Random.Range(0.005f, 0.1f));
            }

            yield return new WaitForSeconds(3f);
            this.ResetDrone();
        }

        public void ResetDrone()
        {
            // Bombs aren't touched here; each bomb restores itself in DroneBombView.ResetPos after
            // it explodes.
            this.transform.localPosition = this._firstLocalPos;
            this._rigidbody.velocity = Vector3.zero;
            this._rigidbody.angularVelocity = Vector3.zero;
            this._attacking = false;
            this.DroneObject.SetActive(false);
        }
    }
}
