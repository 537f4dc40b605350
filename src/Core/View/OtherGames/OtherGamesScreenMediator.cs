/*
 * Shows a paged banner carousel of other games that it reads from a config string. OnRegister
 * hooks the view's four events, decodes the Base64 value into a list of game entries through a
 * BinaryFormatter limited by a binder, removes the entry whose bundle identifier matches the
 * running app, and opens the first remaining entry. The Previous and Next handlers clamp an index
 * and pass it to LoadNext, which toggles the arrow buttons and either shows a cached sprite or
 * starts LoadImage to download one. _currentIndex is the shared state that the image loader and
 * the banner click both read, and OnRemove detaches the same four listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Enums;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Service.Config;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.View.OtherGames
{
    public class OtherGamesScreenMediator : EventMediator
    {
        [Inject]
        public OtherGamesScreenView view {get;set;}

        [Inject]
        public IConfigService configService {get;set;}

        [Inject]
        public ITrackingService trackingService {get;set;}

        /// <summary>
        /// Holds the games left after the running app's own entry is removed; each entry keeps its
        /// downloaded sprite and IsReady flag across paging.
        /// </summary>
        private List<OtherGameData> _list;
        /// <summary>
        /// Starts at -1 so that the first LoadNext(0) call is not skipped by its same-index check.
        /// </summary>
        private int _currentIndex = -1;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(OtherGamesScreenEvent.Back, OnBack);
            view.dispatcher.AddListener(OtherGamesScreenEvent.Click, OnBannerClick);

            view.dispatcher.AddListener(OtherGamesScreenEvent.Next, OnNextClick);
            view.dispatcher.AddListener(OtherGamesScreenEvent.Previous, OnPreClick);

            // The config value must be a valid Base64 string of a serialized list, or
            // Convert.FromBase64String throws.
            var base64 = configService.GetStringValue(BaseConfigKey.OtherGamesData.ToString());

            _list = (List<OtherGameData>) FromByteArray(Convert.FromBase64String(base64));
            
            OtherGameData find = null;

            // The loop scans the whole list, so if several entries match the app's identifier, the
            // last match is the one removed.
            foreach (var data in _list)
            {
                if (data.BundleIdentifier == Application.identifier)
                {
                    find = data;
                }
            }

            if (find != null)
            {
                _list.Remove(find);
            }

            // At least one entry must remain here, because LoadNext indexes the list directly.
            LoadNext(0);
            
        }

        /// <summary>
        /// Callers keep index within 0..Count-1, and a repeat of the current index does nothing, so
        /// pressing Next on the last game starts no second download. With 3 games, index 0 hides
        /// Previous and index 2 hides Next.
        /// </summary>
        private void LoadNext(int index)
        {
            if (_currentIndex == index) return; 
            
            _currentIndex = index;
            
            view.PreButton.SetActive(_currentIndex!=0);
            view.NextButton.SetActive(_currentIndex!=_list.Count-1);
            
            // A sprite that was already downloaded is reused without a new request or the loading
            // icon.
            if (_list[_currentIndex].IsReady) 
            {
                view.Banner.sprite = _list[_currentIndex].Image;
                return;
            }

            view.LoadingIcon.gameObject.SetActive(true);
            StartCoroutine(LoadImage());
        }

        IEnumerator LoadImage() 
        {
            // The game is taken before the download, so paging meanwhile does not move its image
            // to another game.
            var game = _list[_currentIndex];
            using (WWW www = new WWW(game.ImagePath))
            {
                yield return www;
                if (www.error == null) 
                {
                    // The sprite covers the whole texture, with its pivot at the bottom-left
                    // corner and 100 pixels per unit.
                    game.Image = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero, 100f);
                    // The banner changes only if this game is still the one shown; otherwise the
                    // sprite is kept for when the user pages back.
                    if (game == _list[_currentIndex])
                    {
                        view.Banner.sprite = game.Image;
                    }
                    game.IsReady = true;
                }
                // The icon is hidden after a failed download too; IsReady then stays false, so a
                // later visit to this game retries the download.
                view.LoadingIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Steps back one entry, clamped at 0; at index 0 the call reaches LoadNext's same-index
        /// check and does nothing.
        /// </summary>
        private void OnPreClick(IEvent payload)
        {
            int newIndex = _currentIndex -1;
            if (newIndex<0)
            {
                newIndex = 0;
            }
            LoadNext(newIndex);
        }
        
        
        /// <summary>
        /// Steps forward, clamped at Count-1; with 4 games at index 3, newIndex 4 becomes 3 and
        /// nothing changes.
        /// </summary>
        private void OnNextClick(IEvent payload)
        {
            int newIndex = _currentIndex +1;
            if (newIndex>=_list.Count)
            {
                newIndex = _list.Count-1;
            }
            LoadNext(newIndex);
        }

        /// <summary>
        /// Sends a tracking event under the OtherGames category with the shown game's bundle
        /// identifier, then opens that game's link.
        /// </summary>
        private void OnBannerClick(IEvent payload)
        {
            trackingService.Event("OtherGames", _list[_currentIndex].BundleIdentifier);
            Application.OpenURL(_list[_currentIndex].Link);
        }
        
        /// <summary>
        /// Any deserialization failure, including a type the binder refuses, is rethrown as a
        /// SerializationException with a fixed message, and the original exception is not kept.
        /// </summary>
        protected object FromByteArray(byte[] array)
        {
            using (var stream = new System.IO.MemoryStream(array)) {
                var serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // Only the list of games and its entries are read; any other type in the data is refused.
                serializer.Binder = new OtherGamesBinder();

                try {
                    return serializer.Deserialize(stream);
                } catch (Exception) {
                    throw new System.Runtime.Serialization.SerializationException("Keep backing fields!");
                }
            }
        }

        /// <summary>
        /// Resolves each serialized type name together with its assembly and accepts only
        /// List&lt;OtherGameData&gt;, OtherGameData[] and OtherGameData; the array type is needed
        /// because a List is stored with its backing items array. A name that does not resolve
        /// gives null and is refused too.
        /// </summary>
        private class OtherGamesBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName);
                if (type != typeof(List<OtherGameData>) && type != typeof(OtherGameData[]) && type != typeof(OtherGameData))
                {
                    throw new System.Runtime.Serialization.SerializationException(typeName + " is not other games data.");
                }
                return type;
            }
        }

        /// <summary>
        /// Dispatches ChangeScreen with "Back" on the mediator's dispatcher, then destroys the
        /// GameObject this mediator is on.
        /// </summary>
        private void OnBack(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen,"Back");
            Destroy(gameObject);
        }

        /// <summary>
        /// Removes the same four handlers that OnRegister added.
        /// </summary>
        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(OtherGamesScreenEvent.Back, OnBack);
            view.dispatcher.RemoveListener(OtherGamesScreenEvent.Click, OnBannerClick);
            
            view.dispatcher.RemoveListener(OtherGamesScreenEvent.Next, OnNextClick);
            view.dispatcher.RemoveListener(OtherGamesScreenEvent.Previous, OnPreClick);
        }
    }
}
