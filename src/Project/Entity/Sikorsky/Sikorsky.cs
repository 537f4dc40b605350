/*
 * A destructible helicopter. Dead dispatches SikorskyEvent.Dead, swaps the model to its destroyed
 * mesh and starts Explode. Explode plays every effect and its sound at once, then starts the smoke
 * one second later. Damaged has no effect.
 */
using Assets.Scripts.Project.Entity.Trooper;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Sikorsky
{
    public class Sikorsky : EventView, IMortal
    {
        public ParticleSystem[] Effect;
        public ParticleSystem SmokeEffect;
        public GameObject Model;
        public Mesh DestroyMesh;

        public void Dead()
        {
            dispatcher.Dispatch(SikorskyEvent.Dead);
            Model.GetComponent<MeshFilter>().mesh = DestroyMesh;
            StartCoroutine(Explode());
        }
        
        private System.Collections.IEnumerator Explode()
        {
            for (var i = 0; i < Effect.Length; i++)
            {
                Effect[i].Play();
                // Each effect object must carry an AudioSource, or GetComponent returns null and
                // the call throws.
                Effect[i].GetComponent<AudioSource>().Play();
            }

            yield return new WaitForSeconds(1f);
            SmokeEffect.Play();
        }

        public void Damaged()
        {
        }
    }
}
