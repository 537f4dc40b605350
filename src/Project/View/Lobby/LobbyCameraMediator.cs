/*
 * Connects the lobby camera view to the rest of the game. Clicks and screen requests from the view
 * become game-wide events, screen changes or team model updates, and game-wide events become
 * camera moves and camera states. On register it also stores the view in viewModel.LobbyCamera so
 * other code can reach the camera. Each listener added in OnRegister is removed one for one in
 * OnRemove.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.TopBar;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

// ReSharper disable once CheckNamespace

namespace Assets.Scripts.Project.View.Lobby
{
    public class LobbyCameraMediator : EventMediator
    {
        [Inject]
        public new LobbyCameraView view { set; get; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IViewModel viewModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LobbyCameraEvent.ClearTopBar, OnClearTopBar);
            view.dispatcher.AddListener(LobbyCameraEvent.MapScreen, OnMapScreen);
            view.dispatcher.AddListener(LobbyCameraEvent.ClickedTrooper, OnClickedTrooper);
            view.dispatcher.AddListener(LobbyCameraEvent.ClickedTrooperInfo, OnTrooperInfo);
            view.dispatcher.AddListener(LobbyCameraEvent.MissionScreen, OnMissionSceen);
            view.dispatcher.AddListener(LobbyCameraEvent.CloseSelectTeamScreenElements, OnCloseSelectTeamScreenElements);

            dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, OnGoSelectTeamScreen);
            dispatcher.AddListener(GamePlayEvent.GoBackLobbyScreen, OnGoBackLobbyScreen);
            dispatcher.AddListener(GamePlayEvent.GoBackMission, OnGoBackMission);
            dispatcher.AddListener(ScreenEvent.ChangeScreen, OnChangeScreen);

            viewModel.LobbyCamera = view;
        }

        private void OnCloseSelectTeamScreenElements(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.CloseSelectTeamScreenElements);
        }

        /// <summary>
        /// Sets the camera state from the new screen's name. The bullet shop, trooper, coin shop
        /// and settings screens block it, the lobby makes it movable, and any other name, such as
        /// LevelScreen or TeamScreen, leaves it as it was.
        /// </summary>
        private void OnChangeScreen(IEvent payload)
        {
            if ((string)payload.data == "BulletShopScreen")
            {
                view.CurrentState = CameraState.Blocked;
            }
            if ((string)payload.data == "TrooperScreen")
            {
                view.CurrentState = CameraState.Blocked;
            }
            if ((string)payload.data == "CoinShopScreen")
            {
                view.CurrentState = CameraState.Blocked;
            }
            if ((string)payload.data == "SettingsScreen")
            {
                view.CurrentState = CameraState.Blocked;
            }

            if ((string)payload.data == "LobbyScreen")
            {
                view.CurrentState = CameraState.Movable;
            }


        }

        /// <summary>
        /// Follows the ChangeScreen to LobbyScreen that the level screen's abort sends first, so
        /// the camera leaves the map after its state has become Movable.
        /// </summary>
        private void OnGoBackLobbyScreen(IEvent payload)
        {
            view.MapToLobby();
        }

        /// <summary>
        /// Team selection moves the camera from the map to the mission view; the level screen
        /// mediator hides its map on the same event.
        /// </summary>
        private void OnGoSelectTeamScreen(IEvent payload)
        {
            view.MapToMission();
        }

        private void OnMissionSceen(IEvent payload)
        {
            // The top bar shows only the bullet count on the team screen.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[] { TopBarElements.Bullet });
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "TeamScreen");
        }

        private void OnClearTopBar(IEvent payload)
        {
            // An empty element list leaves nothing on the top bar.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[0]);
        }

        private void OnMapScreen(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LevelScreen");
        }


        private void OnClickedTrooper(IEvent payload)
        {
            // The payload must be a TeamTrooperVo or the cast throws. Its trooper becomes the
            // team's selection before MissionHover passes the whole item on.
            var data = (TeamTrooperVo)payload.data;
            teamModel.Selected = data.TrooperVo;
            dispatcher.Dispatch(GamePlayEvent.MissionHover, data);
        }

        private void OnTrooperInfo(IEvent payload)
        {
            var playerTrooper = (PlayerTrooperVo)payload.data;
            // The trooper key is looked up in the team model. The change to TrooperScreen below
            // also blocks the camera through OnChangeScreen.
            teamModel.Selected = teamModel.GetByKey(playerTrooper.TrooperKey);
            gameModel.ShowActiveSellectTrooper = false;
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "TrooperScreen");
        }

        private void OnGoBackMission(IEvent payload)
        {
            view.CurrentState = CameraState.LookingMission;
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LobbyCameraEvent.ClearTopBar, OnClearTopBar);
            view.dispatcher.RemoveListener(LobbyCameraEvent.MapScreen, OnMapScreen);
            view.dispatcher.RemoveListener(LobbyCameraEvent.ClickedTrooper, OnClickedTrooper);
            view.dispatcher.RemoveListener(LobbyCameraEvent.ClickedTrooperInfo, OnTrooperInfo);
            view.dispatcher.RemoveListener(LobbyCameraEvent.MissionScreen, OnMissionSceen);
            view.dispatcher.RemoveListener(LobbyCameraEvent.CloseSelectTeamScreenElements, OnCloseSelectTeamScreenElements);

            dispatcher.RemoveListener(GamePlayEvent.GoSelectTeamScreen, OnGoSelectTeamScreen);
            dispatcher.RemoveListener(GamePlayEvent.GoBackLobbyScreen, OnGoBackLobbyScreen);
            dispatcher.RemoveListener(GamePlayEvent.GoBackMission, OnGoBackMission);
            dispatcher.RemoveListener(ScreenEvent.ChangeScreen, OnChangeScreen);


        }
    }
}
