/*
 * Runs the gun shop screen. On registration it shows only the coin element in the top bar, plays a
 * click and listens for closing from either the game-wide CloseGunShop event or the view's Back
 * event. Closing asks for an inventory refresh and destroys the screen's object, and removal
 * unhooks the listeners and clears the top bar.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.GunShop
{
    public class GunShopScreenMediator : EventMediator
    {
        [Inject]
        public GunShopScreenView view { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void OnRegister()
        {
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[] { TopBarElements.Coin });
            dispatcher.Dispatch(AudioEvent.Play, "button");

            dispatcher.AddListener(GamePlayEvent.CloseGunShop, OnBack);
            view.dispatcher.AddListener(ShopScreenEvent.Back, OnBack);
            view.dispatcher.AddListener(ShopScreenEvent.EffectSound, OnEffectSound);
        }

        private void OnEffectSound(IEvent payload)
        {
            // The sound event must carry a clip name string; any other data makes this cast throw.
            var clipName = (string)payload.data;
            dispatcher.Dispatch(AudioEvent.Play, clipName);
        }

        private void OnBack(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "button");

            dispatcher.Dispatch(GamePlayEvent.UpdateInventory);
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.CloseGunShop, OnBack);
            // An empty array shows no top bar elements.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[] { });
            view.dispatcher.RemoveListener(ShopScreenEvent.Back, OnBack);
            view.dispatcher.RemoveListener(ShopScreenEvent.EffectSound, OnEffectSound);
        }
    }
}
