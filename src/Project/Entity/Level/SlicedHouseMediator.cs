using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Level
{
    public class SlicedHouseMediator : EventMediator
    {
        [Inject]
        public SlicedHouse view { get; set; }

        /// <summary>
        /// Listens on the view's own dispatcher, which sends HouseEvent.Enter when a trooper
        /// enters the house.
        /// </summary>
        public override void OnRegister()
        {
            view.dispatcher.AddListener(HouseEvent.Enter, OnEnter);
        }

        private void OnEnter(IEvent payload)
        {
            dispatcher.Dispatch(Assets.Scripts.Core.Manager.Audio.AudioEvent.Play, "chest");
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(HouseEvent.Enter, OnEnter);
        }
    }
}
