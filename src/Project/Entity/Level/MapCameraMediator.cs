/*
 * Forwards each SetMapCamera event to the view's SetEnabled. The listener added on register is
 * removed again on removal.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.mediation.impl;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Level
{
    public class MapCameraMediator : EventMediator
    {
        [Inject]
        public MapCamera view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.SetMapCamera, OnSetEnable);
        }
        
        private void OnSetEnable(global::strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // The payload data must be a boxed bool: any other type throws InvalidCastException,
            // and null throws NullReferenceException.
            var state = (bool) payload.data;
            view.SetEnabled(state);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.SetMapCamera, OnSetEnable);
        }
    }
}
