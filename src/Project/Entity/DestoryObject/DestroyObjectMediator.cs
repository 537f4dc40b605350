/*
 * Relays DestroyObject's Boom to the game as GamePlayEvent.Boom, and also as DestroyedObject with
 * the view's Id for objects named Mast or FuelTank. On the game-wide EnebleDestroyObjects event it
 * re-enables the view's colliders and announces the object with DestroyObjectBorn and its Id.
 */
namespace Assets.Scripts.Project.Entity.DestoryObject
{
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;

    public class DestroyObjectMediator : EventMediator
    {
        [Inject]
        public DestroyObject view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(DestroyObjectMediatorEvent.Boom, OnBoom);
            this.dispatcher.AddListener(GamePlayEvent.EnebleDestroyObjects, this.OnEnebleDestroyObjects);
        }

        private void OnEnebleDestroyObjects()
        {
            this.view.EnebleDestroyObject();
            this.dispatcher.Dispatch(GamePlayEvent.DestroyObjectBorn, this.view.Id);
        }

        private void OnBoom()
        {
            this.dispatcher.Dispatch(GamePlayEvent.Boom);
            // Names must match exactly; an instantiated copy whose name ends in "(Clone)" sends
            // only Boom.
            if (this.gameObject.name == "Mast" || this.gameObject.name == "FuelTank")
            {
                dispatcher.Dispatch(GamePlayEvent.DestroyedObject, this.view.Id);
            }
        }

        public override void OnRemove()
        {
            this.dispatcher.RemoveListener(GamePlayEvent.EnebleDestroyObjects, this.OnEnebleDestroyObjects);
            view.dispatcher.RemoveListener(DestroyObjectMediatorEvent.Boom, OnBoom);
        }
    }
}
