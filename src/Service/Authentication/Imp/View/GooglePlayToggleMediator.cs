/*
 * Drives the Google Play toggle. A click logs in or out through the GooglePlay-keyed service, and
 * its events, ignored when tagged with another ServiceType, update the label and clear _busy. On
 * LoggedIn it posts a "link" request of type GOOGLE with the service's AccessToken and the device
 * identifier. A successful response sets the Logout key. A failed one logs the service out, and
 * the resulting Logout event restores the Login key. While connected, the label shows the user
 * name wrapped in dashes.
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
    public class GooglePlayToggleMediator : EventMediator
    {
        [Inject]
        public GooglePlayToggleView view { get; set; }

        [Inject(ServiceType.GooglePlay)]
        public IAuthenticationService authenticationService { get; set; }
        
        [Inject]
        public IBackendService backendService { get; set; }

        private bool _busy;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(GooglePlayToggleEvent.Click, OnClick);
            dispatcher.AddListener(AuthenticationEvent.LoggedIn, OnLoggedIn);
            dispatcher.AddListener(AuthenticationEvent.LoginError, OnLoginError);
            dispatcher.AddListener(AuthenticationEvent.Logout, OnLogout);

            // A service that is already connected shows its user name at once; a null name gives
            // "--".
            if(authenticationService.Connected)
                view.Label.text = "-" + authenticationService.Username + "-";
            else
                view.SetKey("Login");
        }

        private void OnLoginError(IEvent payload)
        {
            if((ServiceType)payload.data != ServiceType.GooglePlay)
                return;

            view.SetKey("TryAgain");

            _busy = false;
        }

        private void OnLogout(IEvent payload)
        {
            if((ServiceType)payload.data != ServiceType.GooglePlay)
                return;

            view.SetKey("Login");
            _busy = false;
        }

        private void OnLoggedIn(IEvent payload)
        {
            if((ServiceType)payload.data != ServiceType.GooglePlay)
                return;
            
            // _busy is released right after the request is sent, not when the backend answers, so
            // clicks are accepted again while the link is pending.
            LoginRequest();
            _busy = false;
            view.Label.text = "-" + authenticationService.Username + "-";
        }

        /// <summary>
        /// Despite its name, this posts the same "link" command as the Game Center toggle,
        /// differing only in the GOOGLE login type.
        /// </summary>
        void LoginRequest()
        {
            RequestVo vo = new RequestVo();
            // The token is whatever the injected service exposes as AccessToken, and may be null
            // if that service never sets it.
            LinkRequestVo linkRequest = new LinkRequestVo(LoginType.GOOGLE, authenticationService.AccessToken, SystemInfo.deviceUniqueIdentifier);
			vo.SetData(linkRequest);
			vo.Command = "link";
            vo.Type = RequestType.POST.ToString();
			vo.Callback += OnLoginResponse;
			backendService.Request(vo);
        }
        /// <summary>
        /// Receives the backend's answer to the link request; only a successful response leaves the
        /// user signed in.
        /// </summary>
        private void OnLoginResponse(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Google Login response json: " + JsonConvert.SerializeObject(vo.Response));

            if(vo.Response.success)
            {
                Debug.Log("Google Connected!");
                view.SetKey("Logout");
            }
            else
            {
                Debug.Log("Google Couldn't Connect");
                // This undoes the sign-in. The Logout event it dispatches brings the label back to
                // the Login key through OnLogout.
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
                // The user name stays visible during logout until OnLogout sets the Login key.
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

            view.dispatcher.RemoveListener(GooglePlayToggleEvent.Click, OnClick);
        }
    }
}
