/*
 * Connects one arrival trigger to the game-wide event bus. It turns the trigger's collider on or
 * off when an enable or disable event names this trigger's Id. It reports the first trooper that
 * enters as GamePlayEvent.EnteredTrooper, carrying the Id.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class ArrivedAtLocationTriggerMediator : EventMediator
    {
        [Inject]
        public ArrivedAtLocationTriggerView view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(ArrivedAtLocationTriggerEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.AddListener(GamePlayEvent.EnebleArrivedLocation, OnEnebleArrivedLocation);
            dispatcher.AddListener(GamePlayEvent.DisableArrivedLocation, OnDisableArrivedLocation);
        }

        private void OnDisableArrivedLocation(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // The payload is turned into a string and compared with the view's Id, so only the
            // trigger with a matching Id reacts.
            if (payload.data.ToString() == view.Id)
            {
                view.ActiveCallider(false);
            }
        }

        private void OnEnebleArrivedLocation(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            if (payload.data.ToString() == view.Id)
            {
                view.ActiveCallider(true);
            }
        }

        private void OnEnteredTrooper()
        {
            // Unsubscribing here means that only the first entry is reported.
            view.dispatcher.RemoveListener(ArrivedAtLocationTriggerEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.Dispatch(GamePlayEvent.EnteredTrooper, view.Id);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ArrivedAtLocationTriggerEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.RemoveListener(GamePlayEvent.EnebleArrivedLocation, OnEnebleArrivedLocation);
            dispatcher.RemoveListener(GamePlayEvent.DisableArrivedLocation, OnDisableArrivedLocation);
        }
    }


}
