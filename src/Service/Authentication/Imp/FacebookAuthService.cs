/*
 * Signs in through the Facebook Unity SDK and reports the result on the context dispatcher, tagged
 * ServiceType.Facebook. Construction starts SDK initialization. A Login that arrives before
 * initialization finishes sets _waitingForInit, and OnInitComplete then resumes it. Every
 * successful path ends in a Graph API request for the user's profile. Its callback, OnUserData,
 * stores the name and id and dispatches LoggedIn, or dispatches LoginError on failure. Connected
 * and AccessToken read the SDK's live session rather than cached fields.
 */
using System.Collections.Generic;
using Facebook.Unity;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication.Imp
{
    public class FacebookAuthService : IAuthenticationService
	{
		private string _username, _userId;
	    /// <summary>
	    /// Set when Login had to start initialization itself, so OnInitComplete retries Login
	    /// instead of only restoring an existing session.
	    /// </summary>
	    private bool _waitingForInit;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { set; get; }

        List<string> _permissions;
	    
		[PostConstruct]
		public void OnPostConstruct ()
		{
            _permissions = new List<string>() {"public_profile", "email", "user_friends", "user_games_activity"};

			if(FB.IsInitialized)
				return;

            FB.Init(OnInitComplete);
		}

	    private void OnInitComplete()
	    {
            if(_waitingForInit)
            {
                // The SDK is initialized by now, so Login goes on to the session check or the
                // permission dialog rather than back into this branch.
                Login();
                _waitingForInit = false;
            }
            else if (FB.IsLoggedIn)
	        {
                Debug.Log("fb already logged in");
                // Restores a session left over from an earlier run. OnUserData then dispatches
                // LoggedIn even though nothing called Login.
                FB.API("/me?fields=name,email", HttpMethod.GET, OnUserData);
	        }
	    }

        public void Login()
        {
            if(Connected)
                return;

            if(!FB.IsInitialized)
            {
                _waitingForInit = true;
                Debug.Log("fb not initialized");
                FB.Init(OnInitComplete, null);
                return;
            }

		    if (FB.IsLoggedIn)
		    {
		        Debug.Log("fb already logged in");
		        FB.API("/me?fields=name,email", HttpMethod.GET, OnUserData);
		    }
			else
				FB.LogInWithReadPermissions(_permissions, OnLoggedIn);
		}

		private void OnLoggedIn (ILoginResult result)
		{
		    if (result.Error != null)
		    {
		        dispatcher.Dispatch(AuthenticationEvent.LoginError, ServiceType.Facebook);
		        return;
		    }
		    
		    // A cancelled dialog dispatches no event, so listeners waiting for LoggedIn or
		    // LoginError hear nothing.
		    if (result.Cancelled)
				return;

		    FB.API("/me?fields=name,email", HttpMethod.GET, OnUserData);
		}

        private void OnUserData(IGraphResult result)
        {
            if (result.Error != null)
            {
                dispatcher.Dispatch(AuthenticationEvent.LoginError, ServiceType.Facebook);
                return;
            }
             
            // Email is requested but not read. Only name and id are stored from the response
            // dictionary.
            _username = result.ResultDictionary["name"].ToString ();
			_userId = result.ResultDictionary["id"].ToString ();
            dispatcher.Dispatch(AuthenticationEvent.LoggedIn, ServiceType.Facebook);
        }
	    
		public bool Connected
		{
			// This follows the SDK session, so it can be true before OnUserData has filled
			// Username and UserId.
			get { return FB.IsLoggedIn; }
		}

		public string Username
		{
			get { return _username; }
		}

        public string UserId
		{
			get { return _userId; }
		}

        public string AccessToken
        {
            get { return Facebook.Unity.AccessToken.CurrentAccessToken.TokenString; }
        }

		public void Logout()
		{
			if(!Connected)
				return;

			FB.LogOut();
			// Username becomes "None" rather than empty, and _userId keeps its last value.
			_username = "None";

            dispatcher.Dispatch(AuthenticationEvent.Logout, ServiceType.Facebook);
		}
    }
}
