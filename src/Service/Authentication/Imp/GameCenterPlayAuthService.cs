/*
 * Signs the local player into Game Center through Unity's Social API. After a successful sign-in
 * it asks Online.GameCenterSignature for an identity signature. OnSucceeded stores the player's
 * name and id, serializes the signature fields into a JSON string exposed as AccessToken, and
 * dispatches LoggedIn tagged GameCenter. A failed sign-in dispatches LoginError. A failed
 * signature goes through Logout and so dispatches Logout. Connected is re-read from
 * Social.localUser on every access, so it can be true after the construction-time sign-in before
 * any token exists.
 */
using AOT;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Service.Authentication;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Service.Authentication.Imp
{
    public class GameCenterPlayAuthService : IAuthenticationService
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { set; get; }

        private string _username, _userId;
        private bool _connected;

        private bool _debugMode = false;

        private void Log(string message)
        {
            _debugMode = false;

            if (_debugMode)
            {
                Debug.Log(message);
            }
        }

        private string _token;

        [PostConstruct]
        public void OnPostConstruct()
        {
            // The sign-in at construction does nothing on success: no signature, no fields and no
            // event. Login still has to be called to produce them.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {

                }
                else
                {
                    Debug.Log("Authentication failed");
                }
            });
        }

        public void Login()
        {
            Log("GameCenterPlayAuthService.Login");
            // Returns early only once this service holds the signed-in player's signature; the
            // sign-in made at construction alone still goes on to generate it.
            if (Connected && _username == Social.localUser.userName)
                return;

            Social.localUser.Authenticate(OnAuthenticate);
        }

        private void OnAuthenticate(bool result)
        {
            Log("GameCenterPlayAuthService.OnAuthenticate");
            if (result)
            {
                // The signature is requested only after the platform sign-in succeeds. Its two
                // callbacks decide whether LoggedIn or Logout is dispatched.
                Online.GameCenterSignature.Generate(OnSucceeded, OnFailed);
            }
            else
            {
                Debug.LogError("Login Error!");
                dispatcher.Dispatch(AuthenticationEvent.LoginError, ServiceType.GameCenter);
            }
        }

        public bool Connected
        {
            get
            {
                // The cached flag is overwritten on every read, so the values OnSucceeded and
                // Logout assign to _connected last only until the next access.
                _connected = Social.localUser.authenticated;

                return _connected;
            }
        }

        public string Username
        {
            get { return _username; }
        }

        public string UserId
        {
            get { return _userId; }
        }

        /// <summary>
        /// Resets only this service's cached fields to "-". It does not sign the player out of Game
        /// Center, so Connected can still return true afterwards.
        /// </summary>
        public void Logout()
        {
            _connected = false;
            _username = "-";
            _userId = "-";
            _token = "-";

            dispatcher.Dispatch(AuthenticationEvent.Logout, ServiceType.GameCenter);
        }

        public string AccessToken
        {
            get { return _token; }
        }

        [MonoPInvokeCallback(typeof(Online.GameCenterSignature.OnSucceeded))]
        void OnSucceeded(string publicKeyUrl, ulong timestamp, string signature, string salt, string playerId, string alias, string bundleId)
        {
            // A repeat sign-in by the same player only logs a warning. The token is still replaced
            // and LoggedIn is dispatched again.
            if(_username == Social.localUser.userName)
            {
                Debug.LogWarning("Already connected!");
            }

            _connected = true;

            _username = Social.localUser.userName;
            _userId = Social.localUser.id;

            GameCenterRequestVo request = new GameCenterRequestVo(publicKeyUrl, timestamp.ToString(), signature,
                salt, playerId, alias, bundleId);

            // AccessToken is this whole signature request as JSON, with the timestamp as a string,
            // rather than an opaque token.
            _token = JsonConvert.SerializeObject(request);;

            Debug.Log("Succeeded authorization to gamecenter: \n"
                   + "PublicKeyUrl=" + publicKeyUrl + "\n"
                   + "timestamp=" + timestamp + "\n"
                   + "playerID=" + playerId + "\n"
                   + "alias=" + alias + "\n"
                   + "bundleID=" + bundleId);

            dispatcher.Dispatch(AuthenticationEvent.LoggedIn, ServiceType.GameCenter);
        }

        [MonoPInvokeCallback(typeof(Online.GameCenterSignature.OnFailed))]
        void OnFailed(string reason)
        {
            Debug.Log("Failed to authenticate with gamecenter:" + reason);

            // A signature failure is reported as Logout, not LoginError, so mediators run their
            // logout handling.
            Logout();
        }
    }
}
