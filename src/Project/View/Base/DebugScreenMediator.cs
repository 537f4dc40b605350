/*
 * Drives the debug panel's three actions. Success fakes a finished level: each child of the
 * scene's CollectibleManager has a random chance to add a medal, bullet and grenade counts are
 * randomized, and a score is drawn around the level's star limits. The mediator then dispatches
 * the completion events and switches to the HUD. Fail zeroes the team count and dispatches the
 * failure events. Reset sends a "reset" request to the backend and quits the app if the response
 * reports success. All three listeners sit on the view's dispatcher between OnRegister and
 * OnRemove, and Success and Fail destroy the panel's game object once they finish.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using DG.Tweening;
using Newtonsoft.Json;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Base
{
    public class DebugScreenMediator : EventMediator
    {
        [Inject]
        public DebugScreenView view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(DebugScreenEvent.Reset, OnReset);
            view.dispatcher.AddListener(DebugScreenEvent.Fail, OnFail);
            view.dispatcher.AddListener(DebugScreenEvent.Success, OnSuccess);
        }

        private void OnSuccess(IEvent payload)
        {
            // The result entry is looked up by the current level's id up front, so that the score
            // can be written into it at the end.
            var resultVo = resultModel.GetById(missionModel.CurrentLevel.Id);
            // This needs a scene object named CollectibleManager. Only its direct children are
            // scanned, and children without a Collectible component are skipped.
            var collectibleManager = GameObject.Find("CollectibleManager");

            foreach (Transform collectible in collectibleManager.transform)
            {
                var collectibleObject = collectible.GetComponent<Entity.Level.Collectible>();
                // Random.Range(0, 2) returns 0 or 1, so each collectible has an even chance of
                // counting. The recorded value is the child's sibling index, so the medal list
                // holds positions under CollectibleManager.
                if (collectibleObject != null && Random.Range(0, 2) == 0)
                {
                    gameModel.MedalCount += 1;
                    gameModel.MedalIndexList.Add(collectibleObject.transform.GetSiblingIndex());
                }
            }

            // This replaces the bullet count outright with 0 or 1 rather than subtracting from it.
            gameModel.BulletCount = Random.Range(0, 2);

            // Between 0 and 2 grenades are removed and the count is floored at zero. For example,
            // 1 grenade minus 2 gives -1, which is set back to 0.
            gameModel.GrenadeCount -= Random.Range(0, 3);
            if (gameModel.GrenadeCount < 0)
            {
                gameModel.GrenadeCount = 0;
            }

            // The integer Random.Range excludes its maximum. With limits 2000 and 5000, the score
            // falls anywhere from 1000 to 5999, so it can land below, between or above the star
            // limits.
            var score = Random.Range(missionModel.CurrentLevel.StarDownLimit - 1000, missionModel.CurrentLevel.StarUpLimit + 1000);
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            dispatcher.Dispatch(GamePlayEvent.LevelCompleted);
            resultVo.Score = score;
            dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, ScreenName.HudScreen.ToString());
            // Destroy is deferred by Unity until the end of the frame, so the dispatches above all
            // run first.
            Destroy(gameObject);
        }

        private void OnFail(IEvent payload)
        {
            // The team count is zeroed before any of the failure events below are dispatched, so
            // their handlers see zero.
            gameModel.TeamCount = 0;
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, ScreenName.HudScreen.ToString());
            dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            dispatcher.Dispatch(ServerEvent.FinishLevel);
            dispatcher.Dispatch(GamePlayEvent.Failed);
            Destroy(gameObject);
        }

        private void OnReset(IEvent payload)
        {
            // The request is a GET with command "reset" and empty data. Its answer arrives in
            // OnUserReset through the Callback delegate.
            var requestVo = new RequestVo();
            requestVo.Command = "reset";
            requestVo.SetData(string.Empty);
            requestVo.Type = RequestType.GET.ToString();
            requestVo.Callback += OnUserReset;
            backendService.Request(requestVo);
        }

        private void OnUserReset(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: User reset response json: " + JsonConvert.SerializeObject(vo.Response));

            if (vo.Response.success)
            {
                // On success the app quits, which Unity ignores when running in the editor. On
                // failure only the log line below is written.
                Application.Quit();
            }
            else
            {
                Debug.Log("Problem in resetting user");
            }
        }


        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(DebugScreenEvent.Reset, OnReset);
            view.dispatcher.RemoveListener(DebugScreenEvent.Fail, OnFail);
            view.dispatcher.RemoveListener(DebugScreenEvent.Success, OnSuccess);
        }
    }
}
