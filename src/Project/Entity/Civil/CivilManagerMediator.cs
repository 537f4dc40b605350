/*
 * Forwards the manager's child count to the game-wide dispatcher as GamePlayEvent.CivilCount after
 * a three-second delay. The delay is counted in real time, so changes to Time.timeScale don't
 * stretch it.
 */
namespace Assets.Scripts.Project.Entity.Civil
{
    using System.Collections;
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model.Player;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class CivilManagerMediator : EventMediator
    {
        [Inject]
        public CivilManager view { get; set; }
        
        public override void OnRegister()
        {
            this.view.dispatcher.AddListener(CivilManagerEvent.CivilCount, this.OnCivilCount);
        }

        private void OnCivilCount(IEvent payload)
        {
            // The data must be a boxed int; any other type makes this unboxing cast throw.
            this.StartCoroutine(Wait((int)payload.data));
        }

        private IEnumerator Wait(int count)
        {
            yield return new WaitForSecondsRealtime(3f);
            this.dispatcher.Dispatch(GamePlayEvent.CivilCount, count);
        }

        public override void OnRemove()
        {
            this.view.dispatcher.RemoveListener(CivilManagerEvent.CivilCount, this.OnCivilCount);
        }
    }
}
