/*
 * Runs the pause screen. On registration it freezes game time and stops troopers, and on removal
 * it sets the time scale back to 1. Resume, quit and retry come in as view events. Quit and a
 * confirmed retry switch to LoadingScreen first and then finish in a coroutine started on the
 * context view's MonoBehaviour after a 0.3 s wait. Retry first checks the wallet against the
 * current level's cost, then opens either a restart confirm panel or an alert that sends the
 * player to the lobby.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Success;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Pause
{
    public class PauseScreenMediator : EventMediator
    {
        [Inject]
        public PauseScreenView view { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
            // These three listeners are removed in OnRemove, so the two lists must stay in step.
            view.dispatcher.AddListener(PauseScreenEvent.TryAgain, OnTryAgain);
            view.dispatcher.AddListener(PauseScreenEvent.Resume, OnResume);
            view.dispatcher.AddListener(PauseScreenEvent.QuitGame, OnQuitGame);

            // Time scale 0 freezes scaled gameplay time while paused, and OnRemove undoes it with
            // 1.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
            dispatcher.Dispatch(TrooperEvent.Stop);
        }

        private void OnResume()
        {
            dispatcher.Dispatch(GamePlayEvent.Resume);
        }

        private void OnQuitGame(IEvent payload)
        {
            // Grenades are calculated and the level finished before the loading screen appears.
            // Opening the lobby and clearing the level are left to QuitInner.
            dispatcher.Dispatch(GamePlayEvent.CalculateGrenade);
            dispatcher.Dispatch(ServerEvent.FinishLevel);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
            // WaitForSeconds in the coroutine counts scaled time, so it does not advance while the
            // time scale is still 0.
            contextView.GetComponent<MonoBehaviour>().StartCoroutine(QuitInner());
        }

        IEnumerator QuitInner()
        {
            yield return new WaitForSeconds(0.3f);
            // The lobby is opened before the level is cleared.
            dispatcher.Dispatch(SystemEvent.OpenLobby);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
        }

        private void OnTryAgain(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "button");


            // Only this balance check decides between the restart confirm and the not-enough
            // alert.
            var hasEnough = walletModel.HasEnough(missionModel.CurrentLevel.Cost);
            if (hasEnough)
            {
                var description = localizationService.GetText("RestartDescription");
                // The localized text is used as a format string with the cost amount as {0}. With
                // a cost of 20, "{0}" becomes "20". Text with malformed braces makes string.Format
                // throw FormatException.
                description = string.Format(description, missionModel.CurrentLevel.Cost.Amount.ToString());
                // Cancel only plays the click sound and leaves the pause screen open.
                ConfirmPanelVo confirmPanelVo = new ConfirmPanelVo
                {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                    Description = description,
                    OnCancel = () => { dispatcher.Dispatch(AudioEvent.Play, "button"); },
                    OnConfirm = () =>
                    {
                        dispatcher.Dispatch(AudioEvent.Play, "button");
                        dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                        // The restart itself is deferred to TryAgainInner, after the loading
                        // screen is shown.
                        contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
                    },
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmPanelVo);
            }
            else
            {
                var description = localizationService.GetText("NotEnoughMissionCost");
                description = string.Format(description, missionModel.CurrentLevel.Cost.Amount.ToString());
                // Confirming this alert ends the level and goes to the lobby at once. Unlike
                // OnQuitGame, there is no delay and no CalculateGrenade dispatch.
                ConfirmPanelVo confirmPanelVo = new ConfirmPanelVo
                {
                    Name = "AlertPanel",
                    NotCancellable = true,
                    Title = "Buy Item",
                    Description = description,
                    ButtonLabel = "Ok",
                    OnConfirm = () =>
                    {
                        dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                        dispatcher.Dispatch(ServerEvent.FinishLevel);
                        dispatcher.Dispatch(SystemEvent.OpenLobby);
                        dispatcher.Dispatch(GamePlayEvent.ClearLevel);
                    },
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmPanelVo);
            }
        }

        /// <summary>
        /// FinishLevel is sent before the 0.3 s wait, and TryAgain after it.
        /// </summary>
        IEnumerator TryAgainInner()
        {
            dispatcher.Dispatch(ServerEvent.FinishLevel);
            yield return new WaitForSeconds(0.3f);
            dispatcher.Dispatch(GamePlayEvent.TryAgain);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(PauseScreenEvent.TryAgain, OnTryAgain);
            view.dispatcher.RemoveListener(PauseScreenEvent.QuitGame, OnQuitGame);
            view.dispatcher.RemoveListener(PauseScreenEvent.Resume, OnResume);
            // Restores normal time, matching the 0 set in OnRegister.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }
    }
}
