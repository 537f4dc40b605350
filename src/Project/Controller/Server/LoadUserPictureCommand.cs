/*
 * Supplies the Facebook profile picture to listeners through FacebookImageLoaded, using the copy
 * cached in PlayerPrefs under FacebookImage when there is one. With no cached copy, and only when
 * the ConnectWithFacebook flag is 1, it asks the Graph API for the picture URL, downloads the
 * image in a coroutine, caches it and dispatches it. The command is retained across that
 * asynchronous chain and released when the Graph call fails or the download finishes.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Utils;
using Facebook.Unity;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class LoadUserPictureCommand : EventCommand
    {
        private Texture2D _profilePic;

        public LoadUserPictureCommand()
        {

        }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        public override void Execute()
        {
            // Check facebook image
            Debug.Log("Facebook Image loaded: " + CheckFacebook());
        }


        private bool CheckFacebook()
        {
            Texture2D texture = TextureStore.ReadTextureFromPlayerPrefs("FacebookImage");
            if (texture != null)
            {
                dispatcher.Dispatch(ServerEvent.FacebookImageLoaded, texture);
                return true;
            }

            // The flag defaults to 0, so a player who never linked Facebook gets no network call
            // and the method reports false.
            if (PlayerPrefs.GetInt("ConnectWithFacebook", 0) == 1)
            {
                // If you have facebook account connected in previous try to get profile picture again.
                FB.API("/me/picture?redirect=false&type=large&width=128&height=128", HttpMethod.GET, ProfilePhotoCallback);
                // Retain holds the command until ProfilePhotoCallback fails or FetchProfilePic
                // completes; each of those paths calls Release once.
                Retain();
                if (_profilePic != null)
                    return true;
            }
            return false;

        }
      
        private void ProfilePhotoCallback(IGraphResult result)
        {
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                // Get profile picture.
                IDictionary data = result.ResultDictionary["data"] as IDictionary;
                string url = data["url"] as string;
                // The coroutine runs on the ContextView component because a command cannot start
                // coroutines itself.
                MonoBehaviour context = contextView.GetComponent<ContextView>();
                context.StartCoroutine(FetchProfilePic(url));
            }
            else
            {
                Release();
            }
        }

        IEnumerator FetchProfilePic(string url)
        {
            using (WWW www = new WWW(url))
            {
                yield return www;
                // A failed download caches and announces nothing.
                if (www.error == null)
                {
                    _profilePic = www.texture;
                    // Save profile picture
                    TextureStore.WriteTextureToPlayerPrefs("FacebookImage", _profilePic);
                    dispatcher.Dispatch(ServerEvent.FacebookImageLoaded, _profilePic);
                }
            }
            // Release sits outside the error check, so the command is let go whether or not the
            // download succeeded.
            Release();
        }
    }
}
