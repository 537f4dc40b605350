/*
 * Buys bullets with coins. Execute checks the wallet against the bullet pack's price before
 * anything goes to the server and sends the player to CoinShopScreen if coins are short. When
 * there are enough, the command posts to purchase/bullet, and only a successful answer withdraws
 * the price, credits the pack's reward and triggers SaveGame. The bullet id from the event is kept
 * in a field so the callback can look the pack up again.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Service.Tracking;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Project.Controller.Server
{
    public class PurchaseBulletCommand : EventCommand
    {
        /// <summary>
        /// Set in Execute and read in OnPurchaseBullet, so the callback depends on Execute having
        /// run first on this instance.
        /// </summary>
        private string _bulletId;

        public PurchaseBulletCommand()
        {
        }

        [Inject]
        public ITeamModel teamModel { get; set; }
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public IPurchaseModel purchaseModel { get; set; }
        [Inject]
        public IWalletModel walletModel { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            _bulletId = (string)evt.data;
            var purchaseValue = purchaseModel.GetById(_bulletId);

            CurrencyVo costVo = new CurrencyVo();
            // The cost is always treated as coins, whatever currency the purchase entry's reward
            // uses.
            costVo.Amount = (int) purchaseValue.Price;
            costVo.Type = Enums.CurrencyType.Coin;
            trackingService.Event("PurchaseBullet", "Started", purchaseValue.Reward.Amount.ToString());
            
            // Only the affordability check runs locally; the wallet is not debited until the
            // server confirms.
            if (walletModel.HasEnough(costVo))
            {
                PurchaseBullet(_bulletId);
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, "CoinShopScreen");
            }
        }

        private void PurchaseBullet(string id)
        {
            RequestVo vo = new RequestVo();
            PurchaseBulletRequestVo purchaseVo = new PurchaseBulletRequestVo(id);
            vo.SetData(purchaseVo);
            vo.Command = "purchase/bullet";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnPurchaseBullet;
            backendService.Request(vo);
        }

        private void OnPurchaseBullet(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Purchase bullet response json: " + JsonConvert.SerializeObject(vo.Response));
            if (vo.Response.success)
            {

                // The price is read from the model again rather than carried over from Execute, so
                // it reflects the entry at response time.
                var purchaseValue = purchaseModel.GetById(_bulletId);

                CurrencyVo costVo = new CurrencyVo();
                costVo.Amount = (int)purchaseValue.Price;
                costVo.Type = Enums.CurrencyType.Coin;
                walletModel.Withdraw(costVo);

                CurrencyVo rewardVo = purchaseValue.Reward;
                // The reward keeps its own currency type, so a pack can pay out in something other
                // than coins.
                walletModel.Add(rewardVo.Type, rewardVo.Amount);

                trackingService.Event("PurchaseBullet", "Completed", rewardVo.Amount.ToString());
                
                dispatcher.Dispatch(BaseGameEvent.SaveGame);

            }
            else
            {
                // A rejected purchase leads to the coin shop, the same screen shown for a
                // shortfall.
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, "CoinShopScreen");
            }
        }
    }
}
