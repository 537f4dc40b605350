/*
 * Hostage view. Start enlarges it by 1.2, finds its MoveBehaviour and HostageSensor, and 0.3 s
 * later puts movement into the captured state. Rescued raises Rescued on the view's dispatcher,
 * frees movement, marks IsRescued and raises speed to AgentSpeed, and the sensor starts two
 * seconds later. Dead only raises Dead, and the mediator listens for both events.
 */
using System.Collections;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.mediation.impl;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class Hostage : EventView,IMortal
    {
        public MoveBehaviour MoveBehaviour;
        public SkinnedMeshRenderer BodyModel;
        private HostageSensor _hostageSensor;
        public bool IsRescued;

        public int AgentSpeed;

        public CivilType Type;

        public string Id;

        protected override void Start()
        {
            base.Start();
            MoveBehaviour = GetComponent<MoveBehaviour>();
            _hostageSensor = GetComponentInChildren<HostageSensor>();
            transform.localScale = Vector3.one * 1.2f;
            // Captured runs from the coroutine after the delay, not inside Start.
            StartCoroutine(Init());
        }

        private IEnumerator Init()
        {
            yield return new WaitForSeconds(0.3f);
            MoveBehaviour.Captured();
        }

        public void SetSuit(CivilSuitVo suitVo)
        {
            BodyModel.sharedMesh = suitVo.Model;
            // A single slot holds the suit material. Assigning this array replaces the renderer's
            // material list, so the body ends up with exactly one material.
            var materialArray = new Material[1];
            for (var i = 0; i < materialArray.Length; i++)
            {
                materialArray[i] = suitVo.Material;
            }
            BodyModel.sharedMaterial = suitVo.Material;
            BodyModel.materials = materialArray;
        }

        public void Dead()
        {
            dispatcher.Dispatch(HostageEvent.Dead);
        }

        public void Rescued()
        {
            dispatcher.Dispatch(HostageEvent.Rescued);
            MoveBehaviour.Free();
            StartCoroutine(StartThinking());
            IsRescued = true;
            MoveBehaviour.SpeedUp(AgentSpeed);
        }

        private IEnumerator StartThinking()
        {
            yield return new WaitForSeconds(2);
            _hostageSensor.StartThinking();
        }

        public void Move(Vector3 target)
        {
            MoveBehaviour.Move(target);
        }
        /// <summary>
        /// Satisfies IMortal; a hostage does nothing when damaged.
        /// </summary>
        public void Damaged()
        {
            return;
        }
    }
}
