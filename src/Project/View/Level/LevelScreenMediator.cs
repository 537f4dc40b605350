/*
 * Drives the mission map: it keeps the mission being shown, answers the view's Previous, Next,
 * Abort and sound events, and sends each new choice back to the view through OnUpdateMap with the
 * mission count. It starts from missionModel.Current when registered. The view's coming-soon page
 * acts as one extra page after the last mission: Next opens it, and Next (to mission 1) or
 * Previous leaves it. Abort hides the map and, half a second later, switches to the lobby screen
 * and tells the lobby camera to go back.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Service.Tracking;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using GamePlayEvent = Assets.Scripts.Project.Events.GamePlayEvent;

// ReSharper disable once CheckNamespace

namespace Assets.Scripts.Project.View.Level
{
    public class LevelScreenMediator : EventMediator
    {
        [Inject]
        public new LevelScreenView view { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        /// <summary>
        /// Mission on the map now. It stays on the last mission while the coming-soon page is
        /// shown, which is how Previous and Next find their way off that page.
        /// </summary>
        private MissionVo _selectedMission;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LevelScreenEvent.Abort, OnAbort);
            view.dispatcher.AddListener(LevelScreenEvent.EffectSound, OnEffectSound);
            view.dispatcher.AddListener(LevelScreenEvent.Previous, OnPrevious);
            view.dispatcher.AddListener(LevelScreenEvent.Next, OnNext);

            dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, OnLobbyCameraOut);

            _selectedMission = missionModel.Current;
            view.OnUpdateMap(_selectedMission, missionModel.List.Count);


        }

        private void OnPrevious()
        {
            // Input is ignored while the view is still rebuilding the map after the last change.
            if (view.blocked)
            {
                return;
            }

            // From the coming-soon page the way back is the last mission, which is still the
            // selected one.
            var preMission = view.ComingSoonText.activeSelf ? _selectedMission : missionModel.GetById(_selectedMission.PreMissionId);
            if (preMission == null)
            {
                return;
            }
            dispatcher.Dispatch(AudioEvent.Play, "button");
            _selectedMission = preMission;
            view.OnUpdateMap(_selectedMission, missionModel.List.Count);


        }

        private void OnNext()
        {
            if (view.blocked)
            {
                return;
            }

            var nextMission = missionModel.GetById(_selectedMission.NextMissionId);
            dispatcher.Dispatch(AudioEvent.Play, "button");

            // Past the last mission, the first Next opens the coming-soon page and leaves
            // _selectedMission unchanged. A second Next from that page wraps round to mission id
            // 1. The click sound above plays in both cases.
            if (nextMission == null)
            {
                if (view.ComingSoonText.activeSelf)
                {
                    nextMission = missionModel.GetById(1);
                }
                else
                {
                    view.ComingSoon(missionModel.List.Count);
                    return;
                }

            }
            _selectedMission = nextMission;
            view.OnUpdateMap(_selectedMission, missionModel.List.Count);


        }

        private void OnLobbyCameraOut(IEvent payload)
        {
            view.HideAll(0f);
        }

        private void OnEffectSound(IEvent payload)
        {
            var soundName = (string)payload.data;
            dispatcher.Dispatch(AudioEvent.Play, soundName);
        }

        private void OnAbort(IEvent payload)
        {
            view.HideAll(0f);
            StartCoroutine(ToLobby());
        }

        private IEnumerator ToLobby()
        {

            // The wait lets the HideAll from OnAbort finish before the screen changes. The lobby
            // camera mediator then makes the camera movable on ChangeScreen and runs its
            // map-to-lobby move on GoBackLobbyScreen, in that order.
            yield return new WaitForSeconds(0.5f);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LobbyScreen");
            dispatcher.Dispatch(GamePlayEvent.GoBackLobbyScreen);
        }

        /// <summary>
        /// Removes exactly the handlers OnRegister added, so none of them fires on this mediator
        /// after the view is gone.
        /// </summary>
        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LevelScreenEvent.Abort, OnAbort);
            view.dispatcher.RemoveListener(LevelScreenEvent.EffectSound, OnEffectSound);
            view.dispatcher.RemoveListener(LevelScreenEvent.Previous, OnPrevious);
            view.dispatcher.RemoveListener(LevelScreenEvent.Next, OnNext);

            dispatcher.RemoveListener(GamePlayEvent.GoSelectTeamScreen, OnLobbyCameraOut);
        }
    }
}
