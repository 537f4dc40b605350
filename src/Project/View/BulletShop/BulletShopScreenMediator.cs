/*
 * Runs the bullet shop screen. On register it asks the top bar for the bullet and coin counters,
 * listens for the view's Back and EffectSound events, and fills the view with bullet-type packs.
 * It then dispatches DisableTrooper. Sound events are relayed to the audio manager using the sound
 * name carried in the payload. Back switches to the screen named Back.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.BulletShop
{
    public class BulletShopScreenMediator : EventMediator
    {
        [Inject]
        public BulletShopScreenView view { get; set; }

        [Inject]
        public IPurchaseService purchaseService { get; set; }

        [Inject]
        public IPurchaseModel purchaseModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void OnRegister()
        {
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail,
                new[] { TopBarElements.Bullet, TopBarElements.Coin });
            view.dispatcher.AddListener(PurchaseScreenEvent.Back, OnBack);
            view.dispatcher.AddListener(PurchaseScreenEvent.EffectSound, OnEffectSound);
            // The view clears its slots and then sorts this list in place before binding it, so
            // this list object ends up ordered by price.
            view.OnCreateList(purchaseModel.GetListByType(PurchaseType.Bullet));
            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
        }


        private void OnEffectSound(IEvent payload)
        {
            // The payload data has to be a string or this cast throws. The view sends "button".
            var sound = (string)payload.data;
            dispatcher.Dispatch(AudioEvent.Play, sound);
        }

        private void OnBack(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, ScreenName.Back.ToString());
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(PurchaseScreenEvent.Back, OnBack);
            view.dispatcher.RemoveListener(PurchaseScreenEvent.EffectSound, OnEffectSound);
        }
    }
}
