/*
 * Runs the mission success screen. On registration it signals success, freezes time and records a
 * level-succeeded tracking event. It then gives the view its stars and score and starts the reveal
 * animation. Confirm returns to the lobby, showing an interstitial ad first unless the player's
 * RemoveAds setting is on. When the ad shows, leaving waits for AdClosed. Otherwise it goes
 * through LoadingScreen and a 0.3 s coroutine. OnRemove restores the time scale to 1.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Tracking;
using DG.Tweening;
using Newtonsoft.Json;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Success
{
    public class SuccessScreenMediator : EventMediator
    {
        [Inject]
        public SuccessScreenView view { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IAdService adService { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(SuccessScreenEvent.Confirm, OnConfirm);
            view.dispatcher.AddListener(SuccessScreenEvent.PlayMusic, OnPlayMusic);

            dispatcher.Dispatch(GamePlayEvent.Successed);
            // From here scaled time stands still, and the view's tweens use unscaled time so they
            // still play.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);

            trackingService.Event("Level", "Succeed", missionModel.CurrentLevel.Id.ToString());
            // StarCount and Score must be set before Come, because Come reads them to time the
            // reveal and the score count-up. Medal and currency only set labels, so they can
            // follow.
            view.StarCount = gameModel.StarCount;
            view.Score = gameModel.GainedScore;

            view.Come();

            view.Medal = gameModel.GainedMedal;
            view.SetCurrencyText(CurrencyType.Bullet, gameModel.GainedBullet);
            view.SetCurrencyText(CurrencyType.Coin, gameModel.GainedCoin);
        }

        private void OnPlayMusic(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "missionComplate");
        }

        private void OnConfirm(IEvent payload)
        {
            if (!playerModel.Settings.RemoveAds)
            {
                // If Show returns true, the lobby is opened only when AdClosed arrives. If it
                // returns false, the code takes the same loading-screen path as when ads are
                // removed.
                if (adService.Show("Intersititial", AdShowType.Now))
                    dispatcher.AddListener(AdEvent.AdClosed, OnAdClosed);
                else
                {
                    dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                    contextView.GetComponent<MonoBehaviour>().StartCoroutine(QuitInner());
                }
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                contextView.GetComponent<MonoBehaviour>().StartCoroutine(QuitInner());
            }
        }

        /// <summary>
        /// WaitForSeconds counts scaled time, so the 0.3 s does not pass while the time scale set
        /// in OnRegister is still 0.
        /// </summary>
        IEnumerator QuitInner()
        {
            yield return new WaitForSeconds(0.3f);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
        }

        /// <summary>
        /// The listener removes itself so it runs once per shown ad. Here the level is cleared
        /// before the lobby opens, the reverse of QuitInner, with no loading screen or delay.
        /// </summary>
        private void OnAdClosed(IEvent payload)
        {
            dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
        }

        public override void OnRemove()
        {
            // Undoes the time scale 0 set in OnRegister.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            view.dispatcher.RemoveListener(SuccessScreenEvent.Confirm,OnConfirm);
            view.dispatcher.RemoveListener(SuccessScreenEvent.PlayMusic, OnPlayMusic);
        }
    }
}
