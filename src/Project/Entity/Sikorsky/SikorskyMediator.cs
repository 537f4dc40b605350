/*
 * When the helicopter view reports its death, this mediator plays the "boom" sound and then
 * dispatches Failed and TutorialFinished, in that order. It listens on the view's dispatcher and
 * removes that listener on removal.
 */
using strange.extensions.mediation.impl;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Sikorsky
{
    public class SikorskyMediator : EventMediator
    {
        [Inject]
        public Sikorsky view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(SikorskyEvent.Dead, OnDead);
        }

        private void OnDead()
        {
            dispatcher.Dispatch(Assets.Scripts.Core.Manager.Audio.AudioEvent.Play, "boom");
            dispatcher.Dispatch(Assets.Scripts.Project.Events.GamePlayEvent.Failed);
            dispatcher.Dispatch(Project.Events.GamePlayEvent.TutorialFinished);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(SikorskyEvent.Dead, OnDead);
        }
    }
}
