/*
 * Unity UI view for the other-games screen: each public click method dispatches one
 * OtherGamesScreenEvent with no data, for the mediator to handle, and Update spins the loading
 * icon while it is shown.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Core.View.OtherGames
{
    public class OtherGamesScreenView : EventView
    {
        public Image Banner;
        
        public RectTransform LoadingIcon;

        public GameObject NextButton;
        public GameObject PreButton;

        public void OnBannerClick()
        {
            dispatcher.Dispatch(OtherGamesScreenEvent.Click);
        }

        public void OnNextClick()
        {
            dispatcher.Dispatch(OtherGamesScreenEvent.Next);
        }
        
        public void OnPreClick()
        {
            dispatcher.Dispatch(OtherGamesScreenEvent.Previous);
        }

        public void OnBackClick()
        {
            dispatcher.Dispatch(OtherGamesScreenEvent.Back);
        }

        /// <summary>
        /// Turns the icon 120 degrees per second about its forward axis, independent of frame rate
        /// through deltaTime; the Escape key sends the same Back event as the back button.
        /// </summary>
        [UsedImplicitly]
        void Update() {
            if (LoadingIcon.gameObject.activeSelf) {
                LoadingIcon.Rotate(Vector3.forward, Time.deltaTime*120);
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                dispatcher.Dispatch(OtherGamesScreenEvent.Back);
            }
        }
    }
}
