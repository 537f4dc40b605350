/*
 * Civilian that wanders the NavMesh until it dies. A chain of Think coroutines waits Time seconds,
 * moves to a random reachable point within WanderRadius and starts its next step. _thinking holds
 * the newest step so OnDisable can stop it. Damaged shortens both the wait and the radius. Dead
 * reports PreDead at once and Dead eight seconds later, then destroys the object.
 */
namespace Assets.Scripts.Project.Entity.Civil
{
    using System.Collections;
    using Assets.Scripts.Project.Behaviour;
    using Assets.Scripts.Project.Entity.Level;
    using Assets.Scripts.Project.Entity.Trooper;
    using Assets.Scripts.Project.Enums;
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model.Player;
    using Assets.Scripts.Project.Model.Trooper;
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityEngine.AI;

    public class Civil : EventView, IMortal
    {
        public SkinnedMeshRenderer BodyModel;
        private DamageTaker _damageTaker;
        private MoveBehaviour _moveBehaviour;
        private float WanderRadius;
        private float Time;
        public CivilType Type;
        private Coroutine _thinking;

     
        protected override void Start()
        {
            base.Start();

            this._moveBehaviour = this.GetComponent<MoveBehaviour>();
            this._damageTaker = this.GetComponentInParent<DamageTaker>();

            if (this.enabled)
            {
                // OnEnable has already started a loop; it is replaced, not doubled.
                this.StopCoroutine(this._thinking);
                // Think runs up to its first wait inside this call, so that wait uses Time as it
                // stands before the assignment below; WanderRadius is only read after the wait.
                this._thinking = this.StartCoroutine(this.Think());
            }

            WanderRadius = 50f;
            // Random.Range with int arguments excludes the maximum, so the wait is a whole number
            // from 3 to 7 seconds.
            Time = UnityEngine.Random.Range(3, 8);
            this.transform.localScale = Vector3.one * 1.2f;
        }

        public void SetSuit(CivilSuitVo suitVo)
        {
            BodyModel.sharedMesh = suitVo.Model;

            var tempMat = new Material[1];
            for (int i = 0; i < 1; i++)
            {
                tempMat[i] = suitVo.Material;
            }

            BodyModel.sharedMaterial = suitVo.Material;
            BodyModel.materials = tempMat;
        }

        public void Dead()
        {
            this.dispatcher.Dispatch(CivilEvent.PreDead);
            StartCoroutine(Destroy());
        }

        private IEnumerator Think()
        {
            yield return new WaitForSeconds(Time);

            // These checks run after the wait, so a disable or death during it stops the chain
            // before the next move.
            if (!this.enabled)
            {
                yield break;
            }
            if (this._damageTaker.IsDead)
            {
                yield break;
            }
            
            // A mask of -1 lets SamplePosition use all NavMesh areas.
            this._moveBehaviour.Move(RandomNavSphere(this.transform.position, WanderRadius, -1));
            // Each step starts a fresh coroutine instead of looping and stores it, so OnDisable
            // stops whichever step is current.
            this._thinking = this.StartCoroutine(this.Think());
        }

        public IEnumerator Destroy()
        {
            yield return new WaitForSeconds(8);
            this.dispatcher.Dispatch(CivilEvent.Dead);
            Object.Destroy(this.gameObject);
        }
        
        [UsedImplicitly]
        protected override void OnDisable()
        {
            base.OnDisable();
            this.StopCoroutine(this._thinking);
        }

        [UsedImplicitly]
        protected override void OnEnable()
        {
            base.OnEnable();
            this._thinking = this.StartCoroutine(this.Think());
        }

        public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
        {
            // Picks a point up to dist away in any direction, including above or below, then snaps
            // it to the nearest NavMesh point within dist; with none there, origin comes back.
            Vector3 randDirection = Random.insideUnitSphere * dist;

            randDirection += origin;

            if (!NavMesh.SamplePosition(randDirection, out var navHit, dist, layermask))
            {
                return origin;
            }

            return navHit.position;
        }

        public void Damaged()
        {
            // Takes effect from the next step; a wait already in progress keeps its old length.
            Time = 2f;
            WanderRadius = 10f;
        }
    }
}
