/*
 * Drives one character card on the HUD. SetHudCharVo binds the card to an assigned trooper by key.
 * It must run before the revive and selection handlers, which use view.Vo without a null check.
 * Health refreshes on Damaged and HudCharEvent.Update only when the event's trooper key matches
 * the card's. A revive shows a rewarded ad with time stopped; if the ad closes with a reward, the
 * trooper is revived, the team count is raised and the one-time revive flag is set in the game
 * model.
 */
using System.Collections;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Hud
{
    public class HudCharMediator : EventMediator
    {
        [Inject] public HudCharView view { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        [Inject] public IAdService adService { get; set; }
        [Inject] public ILocalizationService localizationService { get; set; }
        [Inject] public ITrackingService trackingService { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.Damaged, OnDamaged);
            dispatcher.AddListener(HudCharEvent.Update, OnUpdate);
            view.dispatcher.AddListener(HudCharEvent.CharSelected, OnCharSelected);
            view.dispatcher.AddListener(HudCharEvent.Revive, OnRevive);
            view.ReviveUsed = gameModel.ReviveUsed;
        }

        /// <summary>
        /// ReviveUsed is refreshed before the key checks, so every card picks up a revive made on
        /// any card, while health updates only on the matching card.
        /// </summary>
        private void OnUpdate(IEvent payload)
        {
            view.ReviveUsed = gameModel.ReviveUsed;
            string key = (string)payload.data;

            if (view.Vo == null)
            {
                return;
            }

            if (key != view.Vo.PlayerTrooper.TrooperKey)
            {
                return;
            }

            view.ReviveUsed = gameModel.ReviveUsed;
            view.UpdateHealth();
        }

        private void OnRevive(IEvent payload)
        {
            // The AdClosed listener removes itself after a "Rewarded" close, and here if Show
            // fails, so another card's ad does not revive this trooper.
            dispatcher.AddListener(AdEvent.AdClosed, OnAdClosed);
            // AdActive is raised before Show and dropped again if Show returns false.
            gameModel.AdActive = true;
            if (adService.Show("Rewarded", AdShowType.Now))
            {
                trackingService.Event("Revive", "Started", view.Vo.PlayerTrooper.TrooperKey);
                dispatcher.Dispatch(GamePlayEvent.CancelFail);
                // Time is stopped only when the ad was actually shown, and OnAdClosed sets it back
                // to 1.
                dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
            }
            else
            {
                dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
                gameModel.AdActive = false;
            }
        }

        private void OnAdClosed(IEvent payload)
        {
            // Closes of other ad placements are ignored, and the listener stays attached.
            if ((string)payload.data != "Rewarded")
            {
                return;
            }
            dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
            if (adService.CurrentRewardAmount > 0)
            {
                view.Vo.Revive();
                trackingService.Event("Revive", "Completed", view.Vo.PlayerTrooper.TrooperKey);
                gameModel.TeamCount++;
                gameModel.ReviveUsed = true;
                dispatcher.Dispatch(GamePlayEvent.ActivateInput);
                dispatcher.Dispatch(GamePlayEvent.UpdateExtratinPoint);
                // Dispatching HudCharEvent.Update with this key makes OnUpdate refresh this card's
                // health and every card's ReviveUsed.
                dispatcher.Dispatch(HudCharEvent.Update, view.Vo.PlayerTrooper.TrooperKey);
                dispatcher.Dispatch(TrooperEvent.TeamCreated);
                // AdActive stays true for 3 more seconds after a rewarded revive, and is reset by
                // this coroutine; an ad with no reward resets it at once.
                StartCoroutine(AfterAd());
            }
            else
            {
                gameModel.AdActive = false;
            }
            // Time resumes after a rewarded close whether or not a reward was granted.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }

        private IEnumerator AfterAd()
        {
            yield return new WaitForSeconds(3);
            gameModel.AdActive = false;
        }

        private void OnCharSelected(IEvent payload)
        {
	        // The selection circle is requested only once the level camera is ready; before that,
	        // the click is ignored.
	        if (gameModel.LevelCameraReady)
	        {
		        dispatcher.Dispatch(GamePlayEvent.ShowTrooperCircle, view.Vo.TrooperObject);
	        }
        }

        private void OnDamaged(IEvent payload)
        {
            if(view.Vo == null)
            {
                return;
            }
            if ((string)payload.data == view.Vo.PlayerTrooper.TrooperKey)
            {
                view.UpdateHealth();
            }
        }

        public void SetHudCharVo(string key)
        {
            // The trooper key is also used as the localization key for the card's name.
            AssignedTrooperVo assignedVo = teamModel.GetAssignedByKey(key);
            view.Vo = assignedVo;
            view.NameLabel.text = localizationService.GetText(assignedVo.PlayerTrooper.TrooperKey);
            view.UpdateHealth();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(HudCharEvent.Update, OnUpdate);
            dispatcher.RemoveListener(TrooperEvent.Damaged, OnDamaged);
            view.dispatcher.RemoveListener(HudCharEvent.CharSelected, OnCharSelected);
            view.dispatcher.RemoveListener(HudCharEvent.Revive, OnRevive);
        }
    }
}
