/*
 * Links the signed-in Facebook account to this device's player on the backend and acts on the
 * answer code. Execute posts the Facebook access token and the device's unique id to link.
 * OnLinkResponse then does one of three things: it marks the account as connected and fetches the
 * profile picture, opens a confirm panel offering an account switch, or logs out. The picture is
 * fetched through a Graph API call, ProfilePhotoCallback and the FetchProfilePic coroutine, which
 * stores the image under FacebookImage for the picture commands to read later.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Authentication;
using Facebook.Unity;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class LinkFacebookCommand : EventCommand
    {
        private Texture2D _profilePic;

        public LinkFacebookCommand()
        {
         
        }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject(ServiceType.Facebook)]
        public IAuthenticationService authenticationService { get; set; }
        [Inject]
        public ILocalizationService localizationService { get; set; }


        public override void Execute()
        {
            RequestVo vo = new RequestVo();
            // The token is read from the Facebook authentication service at this moment, together
            // with the device's unique identifier from Unity's SystemInfo.
            LinkRequestVo linkVo = new LinkRequestVo(LoginType.FACEBOOK, authenticationService.AccessToken, SystemInfo.deviceUniqueIdentifier);
            vo.SetData(linkVo);
            vo.Command = "link";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnLinkResponse;
            backendService.Request(vo);
        }

        private void OnLinkResponse(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Facebook link response json: " + JsonConvert.SerializeObject(vo.Response));

            LinkResponseVo linkedVo = vo.Response.GetData<LinkResponseVo>();

            // Codes 1 and 100 both count as a completed link. The ConnectWithFacebook flag set
            // here is what LoadUserPictureCommand checks to refetch the picture on later runs.
            if (linkedVo.ResponseCode == 1 || linkedVo.ResponseCode == 100)
            {
                Debug.Log(vo.Response.errorMessage);
                // Write results to PlayerPrefs.
                PlayerPrefs.SetInt("ConnectWithFacebook", 1);
                // Download facebook image               
                FB.API("/me/picture?redirect=false&type=large&width=128&height=128", HttpMethod.GET, ProfilePhotoCallback);
            }
            else if (linkedVo.ResponseCode == 200)
            {
                // Code 200 makes the player choose: cancelling logs out of Facebook, while
                // confirming sets the connected flag and restarts the app.
                Debug.Log(vo.Response.errorMessage);
                // We need to open a confirmation panel for switch accounts
                ConfirmPanelVo confirmVo = new ConfirmPanelVo()
                {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                    Description = localizationService.GetText("SwitchAccount"),
                    OnCancel = delegate ()
                    {
                        // Logout and close confirmation panel
                        authenticationService.Logout();
                        // Release ends the Retain taken after the panel opens, so the command can
                        // be disposed once the player has chosen.
                        Release();
                    },
                    OnConfirm = delegate ()
                    {
                        // Restart game
                        PlayerPrefs.SetInt("ConnectWithFacebook", 1);
                        dispatcher.Dispatch(GamePlayEvent.RestartApp);                       
                        Release();
                    }
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmVo);
                // Retain keeps the command alive while the panel waits for input, because its
                // delegates still use this command's dispatcher and services.
                Retain();

            }
            else
            {
                Debug.Log(vo.Response.errorMessage);
                // Any other code undoes the Facebook login, so the client does not stay signed in
                // to an account the server did not link.
                authenticationService.Logout();
            }
      
        }

        void ProfilePhotoCallback(IGraphResult result)
        {
            // A failed or cancelled Graph call ends quietly: no download starts and nothing is
            // cached.
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                // Get profile picture.
                IDictionary data = result.ResultDictionary["data"] as IDictionary;
                string url = data["url"] as string;
                // A command is not a MonoBehaviour, so the coroutine is started on the ContextView
                // component of the injected context view object.
                MonoBehaviour context = contextView.GetComponent<ContextView>();
                context.StartCoroutine(FetchProfilePic(url));
            }
        }

        /// <summary>
        /// Downloads the picture, caches it in PlayerPrefs so later runs skip the network, and
        /// announces it. A failed download caches and announces nothing.
        /// </summary>
        IEnumerator FetchProfilePic(string url)
        {
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (www.error == null)
                {
                    _profilePic = www.texture;
                    // Save profile picture
                    TextureStore.WriteTextureToPlayerPrefs("FacebookImage", _profilePic);
                    dispatcher.Dispatch(ServerEvent.FacebookImageLoaded, _profilePic);
                }
            }
        }
    }
}
