/*
 * Logs the player in to the backend and routes the result. Execute picks the identity: the
 * Facebook access token when the saved ConnectWithFacebook flag is 1, otherwise the device id. If
 * Facebook isn't connected yet, it waits for the authentication events and falls back to the
 * device id on error. Login sends a "login" POST, and its callback, OnLogin, then finishes,
 * registers a new player through Register and OnRegister, or sends the request again. Retain keeps
 * the command alive across these asynchronous replies until a callback calls Release or Fail.
 */
namespace Assets.Scripts.Project.Controller.User
{
    using System;
    using Assets.Scripts.Core.Manager.Screen;
    using Assets.Scripts.Project.Enums;
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model.Player;
    using Assets.Scripts.Project.Model.Wallet;
    using Assets.Scripts.Project.Services;
    using Assets.Scripts.Project.Services.Enum;
    using Assets.Scripts.Project.Services.Vo;
    using Assets.Scripts.Project.Services.Vo.Request;
    using Assets.Scripts.Project.Services.Vo.Response;
    using Assets.Scripts.Service;
    using Assets.Scripts.Service.Authentication;
    using Newtonsoft.Json;
    using strange.extensions.context.api;
    using UnityEngine;
    using RequestType = Assets.Scripts.Project.Services.Enum.RequestType;
    using Random = UnityEngine.Random;

    public class UserLoginCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject(ServiceType.Facebook)]
        public IAuthenticationService facebookService { get; set; }

        /// <summary>
        /// Read once when the class is first used and shared by every instance. It is the external
        /// id for device login and the device id sent in every login and register request.
        /// </summary>
        private static string _deviceId = SystemInfo.deviceUniqueIdentifier;
        /// <summary>
        /// _externalId and _loginType are set together before each Login call, which reads both.
        /// </summary>
        private string _externalId;
        private LoginType _loginType;

        public override void Execute()
        {
            playerModel.Reset();
         
            // A stored value of 1 selects Facebook login; a missing key reads as 0 and selects
            // device login.
            if (PlayerPrefs.GetInt("ConnectWithFacebook", 0) == 1)
            {
                if (this.facebookService.Connected)
                {
                    this._externalId = this.facebookService.AccessToken;
                    this._loginType = LoginType.FACEBOOK;
                    this.ContinueLoginProcess();
                }

                else
                {
                    // Not yet connected, so the login waits for the authentication service to
                    // report success or failure through these events.
                    this.dispatcher.AddListener(AuthenticationEvent.LoggedIn, this.OnLoggedIn);
                    this.dispatcher.AddListener(AuthenticationEvent.LoginError, this.OnLoginError);
                }

                // Retain is called on both branches so the command outlives Execute; OnLogin or
                // OnRegister later ends it with Release or Fail.
                this.Retain();
            }
            
            else
            {
                this._loginType = LoginType.DEVICE;
                this._externalId = _deviceId;

                this.ContinueLoginProcess();
                this.Retain();
            }
        }



        private void ContinueLoginProcess()
        {
            this.Login();
        }

        private void OnLoggedIn()
        {
            // Both listeners are removed whichever event arrives, so a later authentication event
            // can't start a second login from this command.
            this.dispatcher.RemoveListener(AuthenticationEvent.LoggedIn, this.OnLoggedIn);
            this.dispatcher.RemoveListener(AuthenticationEvent.LoginError, this.OnLoginError);

            this._externalId = this.facebookService.AccessToken;
            this._loginType = LoginType.FACEBOOK;

            this.ContinueLoginProcess();
        }

        private void OnLoginError()
        {
            this.dispatcher.RemoveListener(AuthenticationEvent.LoggedIn, this.OnLoggedIn);
            this.dispatcher.RemoveListener(AuthenticationEvent.LoginError, this.OnLoginError);

            // A Facebook login failure falls back to device login instead of ending the command.
            this._loginType = LoginType.DEVICE;
           this._externalId = _deviceId;

            this.ContinueLoginProcess();
        }

        private void Login()
        {
            var newRequest = new RequestVo();

            // The device id goes in as the third value for Facebook logins too.
            var loginRequestData = new LoginRequestVo(this._loginType, this._externalId, _deviceId);
            newRequest.SetData(loginRequestData);
            newRequest.Command = "login";
            newRequest.Type = RequestType.POST.ToString();
            newRequest.Callback += this.OnLogin;
            this.backendService.Login(newRequest);
        }

        private void Register()
        {
            var newRequest = new RequestVo();

            // Registration always sends the device type and device id with the player's language
            // setting, even when the login that returned NewUser used Facebook.
            var data = new RegisterRequestVo(LoginType.DEVICE, _deviceId, this.playerModel.Settings.Language);
            newRequest.SetData(data);
            newRequest.Command = "register";
            newRequest.Type = RequestType.POST.ToString();

            newRequest.Callback += this.OnRegister;
            // Unlike Login, this uses the generic Request call; OnRegister handles the reply.
            this.backendService.Request(newRequest);
        }

        private void OnRegister(RequestVo vo)
        {
            Debug.Log("-REGISTERED-: Register response json: " + JsonConvert.SerializeObject(vo.Response));
            if (vo.Response.success)
            {
                this.dispatcher.Dispatch(GamePlayEvent.LoadTutorial);

                // The start sequence ends here: the tutorial sets up its own level and team, and its
                // end restarts the app (RestartApp), which logs in again and downloads the user data.
                this.Fail();
            }
            else
            {
                // A failed registration ends the command with Release, without retrying or
                // dispatching any event.
                this.Release();
            }
        }

        /// <summary>
        /// Branches on the response code: 103 with Update set asks for a version check, 100 with
        /// success completes the login, 102 registers the player, and 101 repeats the same login
        /// request. The version check and any other answer end the start sequence here.
        /// </summary>
        private void OnLogin(RequestVo vo)
        {
            Debug.Log("-LOGGEDIN-: OnLogin response json: " + JsonConvert.SerializeObject(vo.Response));
            var data = vo.Response.GetData<LoginResponseVo>();

            // The version check needs both the Update flag and the NeedUpdate code; either one
            // alone falls through to the checks below.
            if (data.Update && vo.Response.responseCode == ResponseCodes.NeedUpdate)
            {
                dispatcher.Dispatch(SystemEvent.CheckVersion);
                this.Fail();
            }
            else if (vo.Response.responseCode == ResponseCodes.SuccessfullyLoggedIn && vo.Response.success)
            {
                this.dispatcher.Dispatch(BackendServiceEvent.LoggedIn);
                this.dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
                this.Release();
            }
            else if (vo.Response.responseCode == ResponseCodes.NewUser)
            {
                this.Register();
            }
            else if (vo.Response.responseCode == ResponseCodes.AlreadyLoggedIn)
            {
                this.Login();
            }
            else
            {
                this.Fail();
            }
        }
    }
}
