/*
 * Handles a destructible tower enemy. Dead dispatches the tower's event, hides the sniper and
 * swaps in the destroyed mesh. It then plays every explosion effect with its sound, and after 1 s
 * disables the collider and starts the smoke. Damaged and Wake do nothing.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Trooper;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class EnemyTower : EventView, IMortal, IEnemy
    {
        public GameObject Sniper;

        public ParticleSystem[] Effect;

        public ParticleSystem SmokeEffect;

        public GameObject Model;

        public Mesh DestroyMesh;

        public Collider EnemyCollider;

        public virtual void Dead()
        {
            dispatcher.Dispatch(EnemyTowerEvent.Dead);
            Sniper.SetActive(false);
            Model.GetComponent<MeshFilter>().mesh = DestroyMesh;
            StartCoroutine(Explode());
        }

        private IEnumerator Explode()
        {
            for (int i = 0; i < Effect.Length; i++
            )
            {
                Effect[i].Play();
                // Each Effect entry needs an AudioSource on the same object.
                Effect[i].GetComponent<AudioSource>().Play();
            }

            yield return new WaitForSeconds(1);
            // The collider stays active during the first second of the explosion and is disabled
            // only afterwards.
            EnemyCollider.enabled = false;
            SmokeEffect.Play();
        }

        public void Damaged()
        {
        }

        public void Wake()
        {
        }
    }
}
