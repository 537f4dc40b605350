/*
 * Hides a house's roof while any collider tagged "Trooper" is inside its trigger. The roof is
 * restored when the last such collider leaves. Each trooper entry also dispatches HouseEvent.Enter
 * on the view's own dispatcher.
 */
using System;
using Assets.Scripts.Project.Entity.Trooper;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Level
{
    [Serializable]
    public class SlicedHouse : EventView
    {
        public GameObject Roof;
        
        /// <summary>
        /// Count of trooper colliders currently inside. Example: two enter and one leaves, so the
        /// count is 1 and the roof stays hidden.
        /// </summary>
        private int _count;

        protected override void Start()
        {
            base.Start();
            _count = 0;
            Roof.SetActive(true);
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag != "Trooper")
                return;
            Roof.SetActive(false);
            ++_count;
            dispatcher.Dispatch(HouseEvent.Enter);
        }

        [UsedImplicitly]
        private void OnTriggerExit(Collider other)
        {
            if (other.tag != "Trooper")
                return;
            --_count;
            if (_count != 0)
                return;
            Roof.SetActive(true);
        }
    }
}
