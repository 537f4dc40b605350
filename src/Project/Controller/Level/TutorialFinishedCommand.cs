/*
 * Ends the tutorial: input is switched off and the finished tracking event is sent at once, then
 * after a three-second wait RestartApp is dispatched. The command stays retained across the wait
 * and is released only after that dispatch.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Model.Player;

namespace Assets.Scripts.Project.Controller.Level
{
    public class TutorialFinishedCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            // Deactivated before the wait, so input stays off for the whole three seconds before
            // the restart.
            dispatcher.Dispatch(InputManagerEvent.Deactivate);
            // Kept alive for the coroutine; RestartApp releases it.
            Retain();
            ContextView.GetComponent<MonoBehaviour>().StartCoroutine(RestartApp());

            trackingService.Event("Tutorial", "Finished");
        }

        IEnumerator RestartApp()
        {
            yield return new WaitForSeconds(3f);

            dispatcher.Dispatch(GamePlayEvent.RestartApp);
            Release();
        }
    }
}
