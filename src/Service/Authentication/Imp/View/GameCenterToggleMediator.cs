/*
 * Drives the Game Center toggle. A click logs in or out through the GameCenter-keyed service, and
 * the service's events, filtered by ServiceType, update the label and clear _busy. After LoggedIn
 * it posts a "link" request to the backend carrying the service's AccessToken and the device
 * identifier. Only a successful response switches the label to the Logout key. A failed response
 * calls the service's Logout, which dispatches Logout and so resets the label to Login. While
 * connected, the label shows the player name between dashes.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Service.Authentication;
using Newtonsoft.Json;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication.Imp.View
{
    public class GameCenterToggleMediator : EventMediator
    {
        [Inject]
        public GameCenterToggleView view { get; set; }

        [Inject(ServiceType.GameCenter)]
        public IAuthenticationService authenticationService { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        private bool _busy;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(GameCenterToggleEvent.Click, OnClick);
            dispatcher.AddListener(AuthenticationEvent.LoggedIn, OnLoggedIn);
            dispatcher.AddListener(AuthenticationEvent.LoginError, OnLoginError);
            dispatcher.AddListener(AuthenticationEvent.Logout, OnLogout);

            // Connected can already be true from the sign-in made when the service was
            // constructed, before Username is set. A null name makes this label "--".
            if(authenticationService.Connected)
                view.Label.text = "-" + authenticationService.Username + "-";
            else
                view.SetKey("Login");
        }

        private void OnLoginError(IEvent payload)
        {
            if((ServiceType)payload.data != ServiceType.GameCenter)
                return;

            view.SetKey("TryAgain");

            _busy = false;
        }

        private void OnLogout(IEvent payload)
        {
            if((ServiceType)payload.data != ServiceType.GameCenter)
                return;

            view.SetKey("Login");
            _busy = false;
        }

        private void OnLoggedIn(IEvent payload)
        {
            if((ServiceType)payload.data != ServiceType.GameCenter)
                return;
            
            // _busy is cleared before the link response arrives, so a click can start a new login
            // or logout while the request is still pending.
            LinkRequest();
            _busy = false;
            view.Label.text = "-" + authenticationService.Username + "-";
        }

        void LinkRequest()
        {
            RequestVo vo = new RequestVo();
            // For Game Center this token is the JSON signature built by the authentication
            // service. The device id ties the link to this device.
            LinkRequestVo linkRequest = new LinkRequestVo(LoginType.GAMECENTER, authenticationService.AccessToken, SystemInfo.deviceUniqueIdentifier);
			vo.SetData(linkRequest);
			vo.Command = "link";
            vo.Type = RequestType.POST.ToString();
			vo.Callback += OnLinkResponse;
			backendService.Request(vo);
        }
        /// <summary>
        /// Runs when the backend answers the link request. The outcome replaces the player-name
        /// label with the Logout key, or undoes the sign-in.
        /// </summary>
        private void OnLinkResponse(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: GameCenter link response json: " + JsonConvert.SerializeObject(vo.Response));

            if(vo.Response.success)
            {
                Debug.Log("GameCenter Connected!");
                view.SetKey("Logout");
            }
            else
            {
                Debug.Log("GameCenter Couldn't Connect");
                // Logout dispatches AuthenticationEvent.Logout tagged GameCenter, which OnLogout
                // turns into the Login key.
                authenticationService.Logout();
            }
        }

        private void OnClick(IEvent payload)
        {
            if(_busy)
                return;

            _busy = true;

            if(authenticationService.Connected)
            {
                // The player name is shown while logging out. OnLogout then replaces it with the
                // Login key.
                view.Label.text = "-" + authenticationService.Username + "-";
                authenticationService.Logout();
            }
            else
            {
                view.SetKey("Logingin");
                authenticationService.Login();
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(AuthenticationEvent.LoggedIn, OnLoggedIn);
            dispatcher.RemoveListener(AuthenticationEvent.LoginError, OnLoginError);
            dispatcher.RemoveListener(AuthenticationEvent.Logout, OnLogout);

            view.dispatcher.RemoveListener(GameCenterToggleEvent.Click, OnClick);
        }
    }
}
