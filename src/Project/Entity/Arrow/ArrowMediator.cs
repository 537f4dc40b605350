/*
 * Connects the arrow view to the game-wide HideArrow and ShowArrow events. ShowArrow sets the
 * view's Target from the event data and activates it; HideArrow deactivates it and leaves Target
 * unchanged.
 */
namespace Assets.Scripts.Project.Entity.Arrow
{
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model;
    using Assets.Scripts.Project.Model.Team;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class ArrowMediator : EventMediator
    {
        [Inject]
        public Assets.Scripts.Project.Entity.Arrow.Arrow view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        // Overrides the strange mediator
        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.HideArrow, OnHideArrow);
            dispatcher.AddListener(GamePlayEvent.ShowArrow, OnShowArrow);
        }

        private void OnHideArrow()
        {
            this.view.ActiveArrow(false);
        }

        private void OnShowArrow(IEvent payload)
        {
            // The event data must be a Transform or this cast throws. Null data shows the arrow
            // with no target, so it stops turning.
            this.view.Target = (Transform)payload.data;
            this.view.ActiveArrow(true);
        }

        // Cleans up when the object is destroyed
        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.HideArrow, OnHideArrow);
            dispatcher.RemoveListener(GamePlayEvent.ShowArrow, OnShowArrow);
        }
    }
}
