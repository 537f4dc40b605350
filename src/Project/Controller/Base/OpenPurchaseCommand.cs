/*
 * Records which currency to promote, switches to the matching shop screen, then dispatches
 * TrooperRotateEvent.DisableTrooper. It runs on WalletEvent.NotEnough, whose data is a
 * PurchaseType.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.View.Trooper;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base 
{
    public class OpenPurchaseCommand : EventCommand 
    {
        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            if (evt.data != null)
            {
                gameModel.RecomendedCurrencyType = (PurchaseType)evt.data;
            }
            if ((PurchaseType)evt.data == PurchaseType.Bullet)
            {
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, "BulletShopScreen");
            }
            if ((PurchaseType)evt.data == PurchaseType.Coin)
            {
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, "CoinShopScreen");
            }

            // Dispatched whichever screen was chosen, including when the type is neither Bullet
            // nor Coin.
            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
        }

     
    }
}
