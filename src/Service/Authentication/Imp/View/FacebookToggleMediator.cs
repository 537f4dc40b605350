/*
 * Drives the Facebook sign-in toggle. A click from the view logs in or out through the
 * Facebook-keyed authentication service, and the resulting dispatcher events update the label key
 * and release the _busy guard. Every service dispatches the same event names, so each handler
 * ignores payloads tagged with another ServiceType. A successful login dispatches
 * ServerEvent.LinkFacebook. A logout clears the stored Facebook image, records ConnectWithFacebook
 * as 0 and dispatches GamePlayEvent.RestartApp.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Service.Authentication;
using Facebook.Unity;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication.Imp.View
{
    public class FacebookToggleMediator : EventMediator
    {
        [Inject]
        public FacebookToggleView view { get; set; }

        [Inject(ServiceType.Facebook)]
        public IAuthenticationService authenticationService { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        /// <summary>
        /// Set by OnClick and cleared only by one of the three event handlers. A cancelled Facebook
        /// dialog sends no event, so later clicks stay ignored.
        /// </summary>
        private bool _busy;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(FacebookToggleEvent.Click, OnClick);
            dispatcher.AddListener(AuthenticationEvent.LoggedIn, OnLoggedIn);
            dispatcher.AddListener(AuthenticationEvent.LoginError, OnLoginError);
            dispatcher.AddListener(AuthenticationEvent.Logout, OnLogout);

            if(authenticationService.Connected)
                view.SetKey("Logout");
            else
                view.SetKey("Login");
        }

        private void OnLoginError(IEvent payload)
        {
            // The cast assumes every authentication event carries a ServiceType as its data.
            if((ServiceType)payload.data != ServiceType.Facebook)
                return;

            view.SetKey("TryAgain");

            _busy = false;
        }

        private void OnLogout(IEvent payload)
        {
            if((ServiceType)payload.data != ServiceType.Facebook)
                return;
            
            // The image entry is overwritten with null, then FacebookImageLoaded is dispatched
            // with null data, so listeners see that the picture is gone.
            Project.Utils.TextureStore.WriteTextureToPlayerPrefs("FacebookImage", null);
            dispatcher.Dispatch(ServerEvent.FacebookImageLoaded, null);

            PlayerPrefs.SetInt("ConnectWithFacebook", 0);
            view.SetKey("Login");
            _busy = false;
            
            dispatcher.Dispatch(GamePlayEvent.RestartApp);
        }

        private void OnLoggedIn(IEvent payload)
        {
            if((ServiceType)payload.data != ServiceType.Facebook)
                return;

			dispatcher.Dispatch(ServerEvent.LinkFacebook);
            _busy = false;
            view.SetKey("Logout");
        }

        private void OnClick(IEvent payload)
        {
            if(_busy) return;
            _busy = true;

            if (authenticationService.Connected)
            {
                Debug.Log("You are already connected to fb");
                // The label keeps the Logout key while logging out; OnLogout switches it to Login
                // once the service reports back.
                view.SetKey("Logout");
                authenticationService.Logout();
            }
            else
            {
                Debug.Log("You are not connected to fb");
                // "Logingin" is a localization key and is passed exactly as spelled.
                view.SetKey("Logingin");
                authenticationService.Login();
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(AuthenticationEvent.LoggedIn, OnLoggedIn);
            dispatcher.RemoveListener(AuthenticationEvent.LoginError, OnLoginError);
            dispatcher.RemoveListener(AuthenticationEvent.Logout, OnLogout);

            view.dispatcher.RemoveListener(FacebookToggleEvent.Click, OnClick);
        }
    }
}
