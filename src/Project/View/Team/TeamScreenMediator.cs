/*
 * Mediates the team-selection screen. On registration it sets the top bar, shows the level cost,
 * opens the view with an instant hide and subscribes to view and global events. Starting a mission
 * needs at least one assigned trooper and a successful withdrawal of the level cost. After that it
 * tracks each trooper and weapon, saves, tells the server, shows the loading screen and loads the
 * level 0.3 s later. Hovering a slot switches to the trooper screen, and disbanding unassigns the
 * selected trooper; OnRemove drops every listener OnRegister added.
 */
using System.Collections;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.View.Map;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service.Tracking;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using IGameModel = Assets.Scripts.Project.Model.IGameModel;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamScreenMediator : EventMediator
    {
        public class SellectTrooperData
        {
            public TeamTrooperVo TrooperVo;
            public AssignedTrooperVo AssignedTrooper;
        }

        [Inject] public TeamScreenView view { get; set; }

        [Inject] public ITeamModel teamModel { get; set; }

        [Inject] public IMissionModel missionModel { get; set; }

        [Inject] public IWalletModel walletModel { get; set; }

        [Inject] public ITrackingService trackingService { get; set; }

        [Inject] public IInventoryModel inventoryModel { get; set; }
        
        [Inject] public IBackendService backendService { get; set; }

        [Inject] public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            view.model.ChangeTopBar(TopBarElements.Bullet);
            view.dispatcher.AddListener(TeamScreenEvent.StartMission, OnStartGame);
            view.dispatcher.AddListener(TeamScreenEvent.Disband, OnDisband);
            dispatcher.AddListener(GamePlayEvent.MissionHover, OnMissionHover);
            dispatcher.AddListener(GamePlayEvent.CloseSelectTeamScreenElements, OnCloseElements);
            view.TotalCost = missionModel.CurrentLevel.Cost.Amount;
            // A delay of 0 takes the view's instant branch, so the elements sit at zero scale
            // before the opening animation.
            view.OnEnter(0);
            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
        }

        private void OnCloseElements(IEvent payload)
        {
            view.Hide();
        }

        private void OnDisband(IEvent payload)
        {
            view.CloseHover();
            // This runs before DisbandTrooper is dispatched, so its listeners see the trooper
            // already unassigned while Selected still refers to it.
            teamModel.UnAssign(teamModel.Selected.TrooperKey);
            dispatcher.Dispatch(TrooperEvent.DisbandTrooper);
        }

        private void OnMissionHover(IEvent payload)
        {
            // The payload must be a TeamTrooperVo; listeners to ChangeTrooperVo store it as the
            // slot to fill before the screen changes.
            dispatcher.Dispatch(TrooperEvent.ChangeTrooperVo, (TeamTrooperVo)payload.data);
            gameModel.ShowActiveSellectTrooper = true;
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "TrooperScreen");
        }

        private void OnStartGame(IEvent payload)
        {
            var assignedList = teamModel.AssignedList;
            if (assignedList.Count == 0)
            {
                Debug.LogWarning("At least you have to choose 1 trooper.");
                return;
            }

            // Both checks return before anything is dispatched, and money is withdrawn only once
            // at least one trooper is assigned, so an empty team costs nothing.
            if (!walletModel.Withdraw(missionModel.CurrentLevel.Cost))
            {
                Debug.LogWarning("You don't have enough coin to start with these selections.");
                return;
            }
            
            foreach (var data in assignedList)
            {
                trackingService.Event("Trooper","Used",data.PlayerTrooper.TrooperKey);
                // Looks up each trooper's weapon by inventory id to report its item meta key; that
                // inventory entry has to exist.
                trackingService.Event("Trooper","Item","Weapon", inventoryModel.GetById(data.PlayerTrooper.WeaponInventoryId).Item.MetaKey);
            }

            dispatcher.Dispatch(BaseGameEvent.SaveGame);
            dispatcher.Dispatch(ServerEvent.StartLevel);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
            // Runs the delayed level load on the context view's MonoBehaviour rather than on this
            // mediator.
            contextView.GetComponent<MonoBehaviour>().StartCoroutine(StartGameInner());
        }

        private IEnumerator StartGameInner()
        {
            // Waits 0.3 s after the loading screen is requested, then loads the current level's
            // environment.
            yield return new WaitForSeconds(0.3f);
            dispatcher.Dispatch(GamePlayEvent.LoadLevel, missionModel.CurrentLevel.Environment);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TeamScreenEvent.StartMission, OnStartGame);
            view.dispatcher.RemoveListener(TeamScreenEvent.Disband, OnDisband);
            dispatcher.RemoveListener(GamePlayEvent.MissionHover, OnMissionHover);

            dispatcher.RemoveListener(GamePlayEvent.CloseSelectTeamScreenElements, OnCloseElements);
        }
    }
}
