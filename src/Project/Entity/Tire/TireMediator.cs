/*
 * Waits for the tire view's Completed event, then dispatches RoadClear and destroys the game
 * object this mediator is on. The listener sits on the view's own dispatcher and is removed on
 * removal.
 */
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.mediation.impl;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Tire
{
    public class TireMediator : EventMediator
    {
        [Inject]
        public TireView view { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }
        
        public override void OnRegister()
        {
            view.dispatcher.AddListener(TireEvent.Completed, OnCompleted);
        }

        private void OnCompleted(global::strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.Dispatch(Assets.Scripts.Project.Events.GamePlayEvent.RoadClear);
            // The object is destroyed right after the dispatch, so the view cannot report again.
            Destroy(gameObject);
        }
        
        
        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TireEvent.Completed, OnCompleted);
        }
    }
}
