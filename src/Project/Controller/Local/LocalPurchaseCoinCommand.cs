/*
 * Credits a completed store purchase: it asks the purchase service for the bought product, finds
 * the matching purchase-model entry by the product's definition id, adds that entry's reward to
 * the wallet and saves the game.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Purchase;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalPurchaseCoinCommand : EventCommand
    {
        [Inject]
        public IPurchaseModel purchaseModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IPurchaseService purchseService { get; set; }

        public override void Execute()
        {
            var purchaseVo = purchaseModel.GetById(purchseService.GetPurchasedProduct().definition.id);

            walletModel.Add(purchaseVo.Reward.Type, purchaseVo.Reward.Amount);
            dispatcher.Dispatch(BaseGameEvent.SaveGame);
        }
    }
}
