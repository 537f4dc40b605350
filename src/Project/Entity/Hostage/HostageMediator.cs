/*
 * Connects one hostage view to the shared dispatcher. The view's Dead is forwarded as
 * HostageManagerEvent.Dead, and the view's Rescued as GamePlayEvent.Rescued carrying the hostage
 * Id. An ArrowHostage broadcast is answered with ArrowLookTransform, and TimeOut raises the
 * hostage's speed to 8. On register the mediator also applies the suit that the trooper model
 * holds for the hostage's civil type.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class HostageMediator : EventMediator
    {
        [Inject]
        public Hostage view { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(HostageEvent.Dead, OnDead);
            view.dispatcher.AddListener(HostageEvent.Rescued, OnRescued);
            dispatcher.AddListener(GamePlayEvent.ArrowHostage, OnArrowHostage);
            dispatcher.AddListener(GamePlayEvent.TimeOut, OnTimeOut);
            view.SetSuit(trooperModel.GetCivilData(view.Type));
        }

        private void OnTimeOut()
        {
            view.MoveBehaviour.SpeedUp(8f);
        }

        public void OnArrowHostage(IEvent payload)
        {
            // Every registered hostage mediator answers the same broadcast, each sending its own
            // transform.
            dispatcher.Dispatch(GamePlayEvent.ArrowLookTransform, transform);
        }
        public void OnRescued(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.Rescued,view.Id);
        }

        private void OnDead()
        {
            dispatcher.Dispatch(HostageManagerEvent.Dead);
        }

        /// <summary>
        /// Removes all four listeners added in OnRegister.
        /// </summary>
        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(HostageEvent.Dead, OnDead);
            view.dispatcher.RemoveListener(HostageEvent.Rescued, OnRescued);
            dispatcher.RemoveListener(GamePlayEvent.ArrowHostage, OnArrowHostage);
            dispatcher.RemoveListener(GamePlayEvent.TimeOut, OnTimeOut);
        }
    }
}
