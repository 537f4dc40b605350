/*
 * Listens on the shared dispatcher for hostage deaths relayed as HostageManagerEvent.Dead. Each
 * death lowers view.Count, and when it reaches exactly zero, Failed and then TutorialFinished are
 * dispatched. Rescues are subscribed to but cause no action.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class HostageManagerMediator : EventMediator
    {
        [Inject]
        public HostageManager view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(HostageManagerEvent.Dead, OnDead);
            dispatcher.AddListener(HostageManagerEvent.Rescued, OnRescued);
        }

        private void OnRescued()
        {
            
        }

        private void OnDead()
        {
            view.Count--;
            // Example: with three hostages counted, the third death brings Count to 0 and ends the
            // game as failed.
            if (view.Count == 0)
            {
                dispatcher.Dispatch(GamePlayEvent.Failed);
                dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(HostageManagerEvent.Rescued, OnRescued);
            dispatcher.RemoveListener(HostageManagerEvent.Dead, OnDead);
        }
    }
}
