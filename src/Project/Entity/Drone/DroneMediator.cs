/*
 * Passes the game-wide AirStrike event to the drone. The event data must be a boxed Vector3
 * target, which GoToTarget uses; the view ignores a strike that arrives during a run.
 */
namespace Assets.Scripts.Project.Entity.Drone
{
    using Assets.Scripts.Project.Events;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class DroneMediator : EventMediator
    {
        [Inject]
        public DroneView view { get; set; }

        public override void OnRegister()
        {
            this.dispatcher.AddListener(GamePlayEvent.AirStrike, this.OnAirStrike);
        }

        private void OnAirStrike(IEvent payload)
        {
            this.view.GoToTarget((Vector3)payload.data);
        }

        public override void OnRemove()
        {
            this.dispatcher.RemoveListener(GamePlayEvent.AirStrike, this.OnAirStrike);
        }
    }
}
