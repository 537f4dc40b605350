/*
 * Puts a confirmation step in front of buying a bullet pack. The item's Buy event opens a
 * non-cancellable confirm panel whose description carries the pack's price. Only the confirm
 * action dispatches PurchaseBullet with the pack's meta key. The listener is added in OnRegister
 * and removed in OnRemove.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Core.View.Confirm;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.BulletShop
{
    public class BulletShopListItemMediator : EventMediator
    {
        [Inject]
        public BulletShopListItemView view { get; set; }

        [Inject]
        public IPurchaseService purchaseService { get; set; }

        [Inject]
        public IScreenModel screenModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(BulletShopEvent.Buy, OnBulletBuy);
        }

        private void OnBulletBuy(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            var description = localizationService.GetText("BuyItemDescription", null);
            // The localized template is formatted with the price cast to int, so any fraction is
            // dropped rather than rounded.
            description = string.Format(description, (int)view.Vo.Price);

            // The confirm lambda reads view.Vo when it runs, not when the panel opens, so it uses
            // whatever pack the item holds at that moment. The cancel action does nothing.
            var confirmvo = new ConfirmPanelVo()
            {
                Name = ScreenName.ConfirmPanel.ToString(),
                NotCancellable = true,
                Title = "Buy Bullet",
                Description = description,
                OnCancel = () => { },
                OnConfirm = () => { dispatcher.Dispatch(GamePlayEvent.PurchaseBullet, view.Vo.MetaKey); }
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmvo);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(BulletShopEvent.Buy, OnBulletBuy);
        }
    }
}
