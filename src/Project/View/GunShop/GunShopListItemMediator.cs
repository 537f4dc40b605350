/*
 * Mediator for one gun shop list entry; it receives the entry's view and the inventory, wallet,
 * player, game and item models by injection.
 */
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.GunShop {
    public class GunShopListItemMediator : EventMediator {
        [Inject]
        public GunShopListItemView view { get; set; }
        [Inject]
        public IInventoryModel inventoryModel { get; set; }
        [Inject]
        public IWalletModel walletModel { get; set; }
        [Inject]
        public IPlayerModel playerModel { get; set; }
        [Inject]
        public IGameModel gameModel { get; set; }
        [Inject]
        public IItemModel itemModel { get; set; }

        /// <summary>
        /// Item reads through to view.Vo, so it stays null until the view's Vo has been set.
        /// </summary>
        private ItemVo Item { get { return view.Vo; } }

        public override void OnRegister () {
        }

        public override void OnRemove () {
        }

    }
}
