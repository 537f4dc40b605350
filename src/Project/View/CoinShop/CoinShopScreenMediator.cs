/*
 * Runs the coin shop screen. On register it asks the top bar for the coin counter only, listens
 * for the view's Back and EffectSound events, and binds every coin-type pack into the view's
 * slots. Sound events are passed on to the audio manager with the string payload as the sound
 * name. Back switches to the screen named Back. Both listeners are removed in OnRemove.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.Scripts.Project.View.TopBar;

namespace Assets.Scripts.Project.View.CoinShop
{
    public class CoinShopScreenMediator : EventMediator
    {
        [Inject]
        public CoinShopScreenView view { get; set; }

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

        private List<PurchaseVo> _itemsByType;

        public override void OnRegister()
        {
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail,
                 new[] { TopBarElements.Coin });
            view.dispatcher.AddListener(CoinShopScreenEvent.Back, OnBack);
            view.dispatcher.AddListener(CoinShopScreenEvent.EffectSound, OnEffectSound);
            // The list is built once, at registration. The view has no way to clear its slots, so
            // a second call would append after the packs already shown.
            OnCreateList();
        }

        private void OnEffectSound(IEvent payload)
        {
            // The payload data has to be a string or this cast throws. The view sends "button".
            var sound = (string)payload.data;
            dispatcher.Dispatch(AudioEvent.Play, sound);
        }

        /// <summary>
        /// Every pack is added, in rising price order.
        /// </summary>
        private void OnCreateList()
        {
            var items = purchaseModel.GetListByType(PurchaseType.Coin);
            // OrderBy yields a sorted sequence without reordering the model's list, and it is
            // stable. Prices of 500, 100 and 500 bind as 100 first, then the two 500 packs in
            // their original order.
            foreach (var j in items.OrderBy(i => i.Price))
            {
                view.AddItem(j);
            }
        }

        private void OnBack(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, ScreenName.Back.ToString());
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(CoinShopScreenEvent.Back, OnBack);
            view.dispatcher.RemoveListener(CoinShopScreenEvent.EffectSound, OnEffectSound);
        }
    }
}
