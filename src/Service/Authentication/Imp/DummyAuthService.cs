/*
 * Simulates a sign-in with no external service. Login marks the service connected, picks a random
 * display name and dispatches LoggedIn tagged as GooglePlay. When the public Error flag is set, it
 * dispatches LoginError instead and changes nothing. Logout clears the connection and name and
 * dispatches Logout. The properties read the public backing fields directly.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication.Imp
{
    public class DummyAuthService : IAuthenticationService 
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { set; get; }

        public bool _connected;
        public string _username;
        public string _userId;
        public bool Error;

        public void Login()
        {
            if(Connected)
                return;

            // Error is checked only after the Connected guard, so an already connected service
            // ignores it.
            if(Error)
            {
                dispatcher.Dispatch(AuthenticationEvent.LoginError, ServiceType.GooglePlay);
                return;
            }

            _connected = true;
            _username = GetRandom(new []{"John", "Sally", "Jimmy", "Caroline"});

            dispatcher.Dispatch(AuthenticationEvent.LoggedIn, ServiceType.GooglePlay);
        }

        public bool Connected
        {
            get { return _connected; }
        }

        public string Username
        {
            get { return _username; }
        }

        public string UserId
        {
            get { return _userId; }
        }

        public void Logout()
        {
            if(!Connected)
                return;

            _connected = false;
            _username = string.Empty;

            dispatcher.Dispatch(AuthenticationEvent.Logout, ServiceType.GooglePlay);
        }

        static string GetRandom(IList<string> list)
        {
            // Unity's integer Random.Range excludes its maximum, so with these four names the
            // index is 0 to 3.
            return list[Random.Range(0, list.Count)];
        }

        public string AccessToken { get; private set; }
    }
}
