/*
 * Connects the HUD screen view to the rest of the game. It relays the view's pause, timeout, map
 * and skip events to the app dispatcher, and it updates the view from gameplay events: timer,
 * grenades, collected items, quest messages, cinematics and team creation. The first registration
 * in a level runs the intro setup and marks the level running. Later registrations, such as the
 * HUD coming back, restore the countdown from the static _timerLeft that OnRemove saved, and load
 * troopers if the level camera is ready. Level 1000 gets no pause button and ignores pause.
 */
using System.Collections;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Hud
{
    public class HudScreenMediator : EventMediator
    {
        [Inject] public HudScreenView view { get; set; }

        [Inject] public IGameModel gameModel { get; set; }

        [Inject] public IInventoryModel inventoryModel { get; set; }
        
        [Inject] public IMissionModel missionModel { get; set; }
        
        [Inject] public IItemModel itemModel { get; set; }
        
        [Inject] public ITeamModel teamModel { get; set; }
        
        [Inject] public ILocalizationService localizationService { get; set; }

        /// <summary>
        /// Seconds left on the timer when the HUD was last removed (0 if none ran), so the countdown
        /// goes on in the HUD that a pause or the map gives back.
        /// </summary>
        private static float _timerLeft;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(HudScreenEvent.Pause, OnPause);
            view.dispatcher.AddListener(HudScreenEvent.TimeOut, OnTimeOut);
            view.dispatcher.AddListener(HudScreenEvent.Map, OnMap);
            view.dispatcher.AddListener(HudScreenEvent.Skip, OnSkip);

            dispatcher.AddListener(TrooperEvent.ThrowGrenade, OnThrowGranade);
            dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.AddListener(GamePlayEvent.StopTimer, OnStopTimer);
            dispatcher.AddListener(GamePlayEvent.StartTimer, OnStartTimer);
            dispatcher.AddListener(GamePlayEvent.ShowQuestMessage, OnShowQuestMessage);
            dispatcher.AddListener(TrooperEvent.TeamCreated, Load);
            
            dispatcher.AddListener(GamePlayEvent.ShowIntroHand, OnShowIntroHand);
            dispatcher.AddListener(GamePlayEvent.EnebleCinematic, OnEnebleCinematic);
            dispatcher.AddListener(GamePlayEvent.DisableCinematic, OnDisableCinematic);
            
            // The grenade slot is drawn from gameModel before either branch, so the count shows at
            // once.
            OnUpdateSlots();
            // LevelRunning false marks the first HUD of this level: the cinematic bars are shown,
            // the elements are reset and scaled back in, and the arrow is turned off.
            if (gameModel.LevelRunning == false)
            {
                view.CinamaticTop.gameObject.SetActive(true);
                view.CinamaticBot.gameObject.SetActive(true);
                
                view.HideElements(0f);
                // ShowElements calls DOKill on each element, so the hide tweens just started are
                // stopped and their CloseIt callbacks never run.
                view.ShowElements();
                gameModel.LevelRunning = true;
                // The skip button is turned on after ShowElements, because ShowElements turns it
                // off.
                view.SkipButton.gameObject.SetActive(true);
                dispatcher.Dispatch(GamePlayEvent.ActiveArrow,false);
                if(missionModel.CurrentLevel.Id == 1000)
                    view.PauseButton.gameObject.SetActive(false);
            }
            else
            {
                // A saved value of 0 means no timer was running, so the clock stays stopped.
                view.Second = _timerLeft;
                view.TimerActive = _timerLeft > 0;
                if(missionModel.CurrentLevel.Id ==1000 ) view.PauseButton.gameObject.SetActive(false);
                // If the camera is not ready yet, the troopers are loaded later by the TeamCreated
                // listener.
                if(gameModel.LevelCameraReady) Load();
            }
        }
        
        private void OnDisableCinematic()
        {
            // This goes through the view's skip path, so it also raises the view's Skip, which
            // OnSkip relays as GamePlayEvent.Skip, before the elements return and input is turned
            // back on.
            view.OnSkipClick();
            view.ShowElements();
            view.QuitCinematicAnim();
            dispatcher.Dispatch(GamePlayEvent.ActivateInput);
        }

        private void OnEnebleCinematic()
        {
            view.HideElements(0f);
            // Skip is offered only while the level has not started yet, that is, during the intro
            // cinematic.
            if (gameModel.LevelRunning)
            {
                view.SkipButton.gameObject.SetActive(false);
            }
            else
            {
                view.SkipButton.gameObject.SetActive(true);
            }
            view.EnterCinematicAnim();
            dispatcher.Dispatch(GamePlayEvent.DeactivateInput);
        }

        private void OnShowQuestMessage(IEvent payload)
        {
            // The payload must be a QuestMessage, or the cast throws.
            QuestMessage questMessage = (QuestMessage)payload.data;
            AddQuestMessage(questMessage);
        }
        
        private void OnShowIntroHand()
        {
            view.HandAnim();
        }

        private void OnSkip()
        {
            dispatcher.Dispatch(GamePlayEvent.Skip);
        }

        private void OnMap()
        {
            dispatcher.Dispatch(GamePlayEvent.Map);
        }

        private void Load()
        {
            view.QuitCinematicAnim();
            // LoadTroopers waits half a second in real time, so the wait is not slowed or stopped
            // by timeScale.
            StartCoroutine(LoadTroopers());
        }

        private IEnumerator LoadTroopers()
        {
            yield return new WaitForSecondsRealtime(.5f);
            for (int i = 0; i < teamModel.AssignedList.Count; i++)
            {
                // Child i of CharsParent shows AssignedList[i], so CharsParent needs at least as
                // many children as there are assigned troopers, each with a HudCharMediator, or
                // GetChild throws.
                Transform child = view.CharsParent.GetChild(i);
                child.gameObject.SetActive(true);
                child.GetComponent<HudCharMediator>().SetHudCharVo(teamModel.AssignedList[i].PlayerTrooper.TrooperKey);
            }
            view.ShowElements();
            if(missionModel.CurrentLevel.Id ==1000 ) view.PauseButton.gameObject.SetActive(false);
            // Disabling and then enabling the layout group makes it lay out the newly activated
            // children again.
            view.CharsParent.GetComponent<VerticalLayoutGroup>().enabled = false;
            view.CharsParent.GetComponent<VerticalLayoutGroup>().enabled = true;
        }

        private void OnStartTimer(IEvent payload)
        {
            view.Clock.transform.parent.gameObject.SetActive(true);
            // The payload must be a boxed float; a boxed int would throw when unboxed.
            view.Second = (float) payload.data;
            view.TimerActive = true;
        }

        private void OnStopTimer()
        {
            view.TimerActive = false;
        }

        private void OnTimeOut()
        {
            dispatcher.Dispatch(GamePlayEvent.TimeOut);
        }
        
        private void AddQuestMessage(QuestMessage questMessage)
        {
            RectTransform itemTransForm = view.QuestListItem.gameObject.transform as RectTransform;
            view.QuestListItem.gameObject.SetActive(true);
            // The Message key is overwritten with its localized text on the passed object itself.
            questMessage.Message  = localizationService.GetText(questMessage.Message);

            view.QuestListItem.SetMessage(questMessage, view.QuestListItem.gameObject);
            // Scale and z are reset only when the item is a RectTransform.
            if (itemTransForm == null) return;
            itemTransForm.localScale = Vector3.one;
            itemTransForm.localPosition = new Vector3(itemTransForm.localPosition.x, itemTransForm.localPosition.y, 0);
        }
        
        private IEnumerator ShowArrow(bool isComplate)
        {
            // Waits two seconds in real time, then turns the arrow on when the quest is not
            // complete and off when it is.
            yield return new WaitForSecondsRealtime(2f);
            dispatcher.Dispatch(GamePlayEvent.ActiveArrow,!isComplate);
        }

        private void OnThrowGranade(IEvent payload)
        {
            // Each throw takes one from GrenadeCount, tells the server side through
            // ServerEvent.ThrowGrenade and redraws the slot.
            gameModel.GrenadeCount--;
            dispatcher.Dispatch(ServerEvent.ThrowGrenade);
            OnUpdateSlots();
        }

        private void OnUpdateSlots() 
        {
            view.UpdateBombSlot(gameModel.GrenadeCount);
            // UpdateUiDragger follows every slot redraw, so anything fed by the grenade count can
            // refresh.
            dispatcher.Dispatch(GamePlayEvent.UpdateUiDragger);
        }

        private void OnItemCollected(IEvent payload)
        {
            CollectData data = (CollectData) payload.data;
            // Only grenades redraw the slot. Medals and bullets just raise their counts, Usb does
            // nothing, and types not listed are ignored.
            switch (data.Type)
            {
                case CollectibleType.Grenade:
                    gameModel.GrenadeCount ++;
                    OnUpdateSlots();
                    break;
                case CollectibleType.Medal:
                    gameModel.MedalCount++;
                    break;
                case CollectibleType.Bullet:
                    gameModel.BulletCount++;
                    break;
                case CollectibleType.Usb:
                    break;
            }
        }

        private void OnPause(IEvent payload)
        {
            // Pause is ignored while an ad is showing and on level 1000.
            if (gameModel.AdActive) return;
            if(missionModel.CurrentLevel.Id ==1000 ) return;
            dispatcher.Dispatch(GamePlayEvent.Pause);
        }

        public override void OnRemove()
        {
            // Saves the remaining seconds before the view goes away, or 0 when no timer is
            // running, for the next OnRegister.
            _timerLeft = view.TimerActive ? view.Second : 0;
            view.dispatcher.RemoveListener(HudScreenEvent.Pause, OnPause);
            view.dispatcher.RemoveListener(HudScreenEvent.TimeOut, OnTimeOut);
            view.dispatcher.RemoveListener(HudScreenEvent.Map, OnMap);
            view.dispatcher.RemoveListener(HudScreenEvent.Skip, OnSkip);

            dispatcher.RemoveListener(TrooperEvent.ThrowGrenade, OnThrowGranade);
            dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.RemoveListener(GamePlayEvent.StopTimer, OnStopTimer);
            dispatcher.RemoveListener(GamePlayEvent.StartTimer, OnStartTimer);
            dispatcher.RemoveListener(GamePlayEvent.ShowQuestMessage, OnShowQuestMessage);
            dispatcher.RemoveListener(TrooperEvent.TeamCreated, Load);
            
            dispatcher.RemoveListener(GamePlayEvent.ShowIntroHand, OnShowIntroHand);
            dispatcher.RemoveListener(GamePlayEvent.EnebleCinematic, OnEnebleCinematic);
            dispatcher.RemoveListener(GamePlayEvent.DisableCinematic, OnDisableCinematic);



        }
    }
}
