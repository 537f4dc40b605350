/*
 * Buys a purchase entry with in-game coins: evt.data is the purchase id, the entry's Price becomes
 * a coin cost, and if the wallet can withdraw that cost the entry's reward is credited and the
 * game saved; otherwise the coin shop screen opens.
 */
using System;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalPurchaseBulletCommand : EventCommand
    {
        private string _bulletId;
        
        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IPurchaseModel purchaseModel { get; set; }

        public override void Execute()
        {
            _bulletId = (string) evt.data;

            var purchaseVo = purchaseModel.GetById(_bulletId);

            CurrencyVo cost = new CurrencyVo();
            cost.Amount = (int)purchaseVo.Price;
            // The cost is always in coins, whatever currency the reward pays out.
            cost.Type = CurrencyType.Coin; 

            // Withdraw returns whether the payment went through, and only then is the reward added
            // and the game saved.
            if (walletModel.Withdraw(cost))
            {
                var reward = purchaseVo.Reward;
                walletModel.Add(reward.Type, reward.Amount);
                dispatcher.Dispatch(BaseGameEvent.SaveGame);
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, "CoinShopScreen");
            }
        }
    }
}
