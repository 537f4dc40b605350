/*
 * Confirms an in-app coin purchase with the backend and grants its reward. Execute takes the Unity
 * IAP Product from the event and hands it to PurchaseCoin. PurchaseCoin parses the product's
 * receipt JSON into PurchaseRequestUnityVo and posts the payload, ISO currency code and localized
 * price to purchase/android. OnPurchaseCoin then either credits the reward of the product the
 * server names, sets RemoveAds and saves, or dispatches a purchase error.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Service.Purchase;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Project.Controller.Server
{
    public class PurchaseCoinCommand : EventCommand
    {
        public PurchaseCoinCommand()
        {

        }

        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public IPurchaseModel purchaseModel { get; set; }
        [Inject]
        public IWalletModel walletModel { get; set; }
        [Inject]
        public IPurchaseService purchaseService { get; set; }
        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void Execute()
        {
            Product product = (Product)evt.data;
            PurchaseCoin(product);
        }

        /// <summary>
        /// Builds the same request as PurchaseCoin but posts it to purchase/ios; Execute calls
        /// PurchaseCoin, not this method.
        /// </summary>
        private void PurchaseCoinIOS(Product purchaseProduct)
        {
            RequestVo vo = new RequestVo();
            PurchaseRequestUnityVo purchaseUnityVo = JsonConvert.DeserializeObject<PurchaseRequestUnityVo>(purchaseProduct.receipt);
            PurchaseCoinRequestVo requestVo = new PurchaseCoinRequestVo(purchaseUnityVo.Payload, purchaseProduct.metadata.isoCurrencyCode, purchaseProduct.metadata.localizedPrice.ToString());
            vo.SetData(requestVo);
            vo.Command = "purchase/ios";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnPurchaseCoin;
            backendService.Request(vo);

        }

        private void PurchaseCoin(Product purchaseProduct)
        {
            RequestVo vo = new RequestVo();
            // Unity IAP's receipt is a JSON wrapper, and only its Payload field, the store's own
            // receipt, is forwarded.
            PurchaseRequestUnityVo purchaseUnityVo = JsonConvert.DeserializeObject<PurchaseRequestUnityVo>(purchaseProduct.receipt);
            // The localized price is turned into text with ToString, so its format follows the
            // current culture.
            PurchaseCoinRequestVo requestVo = new PurchaseCoinRequestVo(purchaseUnityVo.Payload, purchaseProduct.metadata.isoCurrencyCode, purchaseProduct.metadata.localizedPrice.ToString());
            vo.SetData(requestVo);
            vo.Command = "purchase/android";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnPurchaseCoin;
            backendService.Request(vo);

        }

        private void OnPurchaseCoin(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Purchase coin response json: " + JsonConvert.SerializeObject(vo.Response));
            PurchaseResponseVo responsVo = vo.Response.GetData<PurchaseResponseVo>();
            // A PurchaseState of 0 is the only value treated as a completed purchase; every other
            // value is reported as PurchaseError.
            if (responsVo.PurchaseState == 0)
            {
                // The product id comes from the server's answer, not from the Product that started
                // the command; an id missing from the purchase model is reported as an error and
                // grants nothing.
                PurchaseVo purchaseVo = purchaseModel.GetById(responsVo.ProductId);
                if (purchaseVo == null)
                {
                    dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.PurchaseError);
                    return;
                }
                walletModel.Add(purchaseVo.Reward.Type, purchaseVo.Reward.Amount);

                // Any completed coin purchase also turns off ads for the player, and SaveGame is
                // dispatched after both the reward and this flag are set.
                playerModel.Settings.RemoveAds = true;

                dispatcher.Dispatch(BaseGameEvent.SaveGame);
               
            }
            else
            {

                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.PurchaseError);

            }
        }
    }
}
