/*
 * Raises a local EnteredTrooper event whenever a collider tagged Trooper enters its trigger, and
 * lets its mediator enable or disable the SphereCollider.
 */
using JetBrains.Annotations;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class ArrivedAtLocationTriggerView : EventView
    {
        private SphereCollider _sphereCollider;
        public string Id;

        protected override void Start()
        {
            base.Start();
            _sphereCollider = GetComponent<SphereCollider>();
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Trooper")
            {
                dispatcher.Dispatch(ArrivedAtLocationTriggerEvent.EnteredTrooper);
            }
        }

        /// <summary>
        /// The collider is cached in Start, so this must run after Start. Calling it with no
        /// argument disables the collider.
        /// </summary>
        public void ActiveCallider(bool active = false)
        {
            _sphereCollider.enabled = active;
        }
    }
}
