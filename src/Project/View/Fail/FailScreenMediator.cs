/*
 * Runs the level-failed screen. On registration it plays the view's sound, reports the failure
 * with the current level id and pauses play by setting the timescale to 0; on removal it sets the
 * timescale back to 1. Quit and retry share one pattern: unless the player has RemoveAds, try an
 * interstitial ad first, then switch to the loading screen and run a coroutine that sends the
 * finish, lobby or retry events after a short delay. Retry first checks the wallet against the
 * level cost and asks for confirmation through a panel.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.View.Fail
{
    public class FailScreenMediator : EventMediator
    {
        [Inject]
        public FailScreenView view { get; set; }

        [Inject]
        public IBundleModel bundleModel { get; set; }

        [Inject]
        public ISceneModel sceneModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IAdService adService { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.AudioSource.Play();
            // These two listeners match the RemoveListener calls in OnRemove, which must use the
            // same event keys and handlers to unregister them.
            view.dispatcher.AddListener(FailScreenEvent.TryAgain, OnTryAgain);
            view.dispatcher.AddListener(FailScreenEvent.QuitGame, OnQuitGame);

            trackingService.Event("Level", "Failed", missionModel.CurrentLevel.Id.ToString());
            // Timescale 0 freezes scaled time while the screen is up; OnRemove sets it back to 1,
            // so a change here needs the matching change there.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
        }

        private void OnQuitGame(IEvent payload)
        {
            if (!playerModel.Settings.RemoveAds)
            {
                // Show reports whether an ad is being shown; only then is the quit deferred until
                // AdClosed, otherwise it goes ahead at once.
                if (adService.Show("Intersititial", AdShowType.Timer))
                {
                    // OnAdClosed removes this listener on its first call, so each shown ad
                    // triggers the quit once.
                    dispatcher.AddListener(AdEvent.AdClosed, OnAdClosed);
                }
                else
                {
                    dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                    // The coroutine runs on the context view's MonoBehaviour, so its lifetime is
                    // tied to that object rather than to this screen.
                    contextView.GetComponent<MonoBehaviour>().StartCoroutine(QuitInner());
                }
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                contextView.GetComponent<MonoBehaviour>().StartCoroutine(QuitInner());
            }
        }
        private void OnAdClosed(IEvent payload)
        {
            dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
            contextView.GetComponent<MonoBehaviour>().StartCoroutine(QuitInner());
        }

        private IEnumerator QuitInner()
        {
            // WaitForSeconds counts scaled time, so this 0.3 second delay only elapses once the
            // timescale set to 0 in OnRegister is above zero again, as OnRemove makes it.
            yield return new WaitForSeconds(0.3f);

            // Order: finish the level, open the lobby, then clear the level.
            dispatcher.Dispatch(ServerEvent.FinishLevel);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
        }

        private void OnTryAgain(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "button");

            // HasEnough picks between an alert that can only send the player to the lobby and a
            // confirmation that can restart the level.
            var canReach = walletModel.HasEnough(missionModel.CurrentLevel.Cost);
            if (!canReach)
            {
                var text = localizationService.GetText("NotEnoughMissionCost");
                // The localized text is a format template; with a cost amount of 50, its {0}
                // placeholder becomes "50".
                text = string.Format(text, missionModel.CurrentLevel.Cost.Amount.ToString());

                var vo = new ConfirmPanelVo()
                {
                    Name = "AlertPanel",
                    NotCancellable = true,
                    Title = "Buy Item",
                    Description = text,
                    ButtonLabel = "Ok",
                    OnConfirm = delegate ()
                    {
                        // Confirming the alert repeats the quit sequence, but with no ad and no
                        // delay.
                        dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                        dispatcher.Dispatch(ServerEvent.FinishLevel);
                        dispatcher.Dispatch(SystemEvent.OpenLobby);
                        dispatcher.Dispatch(GamePlayEvent.ClearLevel);
                    }
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
            }
            else
            {
                var text = localizationService.GetText("RestartDescription");
                text = string.Format(text, missionModel.CurrentLevel.Cost.Amount.ToString());

                var vo = new ConfirmPanelVo() {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                    Title = "Buy Item",
                    Description = text,
                    OnCancel = delegate {
                        // Cancel only plays the click sound and starts no restart.
                        dispatcher.Dispatch(AudioEvent.Play, "button");
                    },
                    OnConfirm = delegate {
                        dispatcher.Dispatch(AudioEvent.Play, "button");
                        ResumeTryAgain();
                    }
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
            }
        }

        /// <summary>
        /// Follows the same ad handling as OnQuitGame, but ends in TryAgainInner instead of
        /// QuitInner.
        /// </summary>
        private void ResumeTryAgain()
        {
            if (!playerModel.Settings.RemoveAds)
            {
                if (adService.Show("Intersititial", AdShowType.Timer))
                {
                    // OnTryAdClosed is a separate handler from the quit's OnAdClosed and also
                    // removes itself on its first call.
                    dispatcher.AddListener(AdEvent.AdClosed, OnTryAdClosed);
                }
                else
                {
                    dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                    contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
                }
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
            }
        }

        private void OnTryAdClosed(IEvent payload)
        {
            dispatcher.RemoveListener(AdEvent.AdClosed, OnTryAdClosed);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
            contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
        }

        private IEnumerator TryAgainInner()
        {
            // Unlike QuitInner, FinishLevel goes out before the delay, and only
            // GamePlayEvent.TryAgain follows it; no lobby or clear events are sent.
            dispatcher.Dispatch(ServerEvent.FinishLevel);
            yield return new WaitForSeconds(0.3f);

            dispatcher.Dispatch(GamePlayEvent.TryAgain);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(FailScreenEvent.TryAgain, OnTryAgain);
            view.dispatcher.RemoveListener(FailScreenEvent.QuitGame, OnQuitGame);
            // Restores normal time after the pause set in OnRegister.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }
    }
}
