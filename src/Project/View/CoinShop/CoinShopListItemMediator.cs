/*
 * Starts a store purchase for a coin pack with no confirmation step. When the item raises
 * PurchasingEvent.Started, the meta key of the item's current Vo goes straight to the purchase
 * service's Buy. The listener lives between OnRegister and OnRemove.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Purchase;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.CoinShop
{
    public class CoinShopListItemMediator : EventMediator
    {
        [Inject]
        public CoinShopListItemView view { get; set; }

        [Inject]
        public IPurchaseService purchaseService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(PurchasingEvent.Started, OnPurchaseStarted);
        }

        private void OnPurchaseStarted(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            purchaseService.Buy(view.Vo.MetaKey);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(PurchasingEvent.Started, OnPurchaseStarted);
        }
    }
}
