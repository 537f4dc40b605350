/*
 * Looks for a Facebook profile picture cached in PlayerPrefs under FacebookImage and, when one is
 * found, dispatches FacebookImageLoaded with that texture; it never goes to the network.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Authentication;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class CheckConnectedAccountsCommand : EventCommand
    {
        public CheckConnectedAccountsCommand()
        {
        }

        [Inject(ServiceType.Facebook)]
        public IAuthenticationService facebookService { get; set; }

        public override void Execute()
        {
            // Check facebook image
            Debug.Log("Facebook Image loaded: " + CheckFacebook());            
        }

        private bool CheckFacebook()
        {
            // A null result means nothing is cached, so no event goes out and the log reports
            // false.
            Texture2D texture = TextureStore.ReadTextureFromPlayerPrefs("FacebookImage");
            if (texture != null)
            {
                dispatcher.Dispatch(ServerEvent.FacebookImageLoaded, texture);
                return true;
            }             
            return false;
        }
    }
}
