/*
 * Shows one coin pack and raises PurchasingEvent.Started when its button is pressed. Assigning Vo
 * stores the pack and writes its name, price, reward and thumbnail into the UI.
 */
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Services;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.CoinShop
{
    public class CoinShopListItemView : EventView
    {
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Price;
        public TextMeshProUGUI Reward;
        public Image Icon;
        private PurchaseVo _vo;

        public PurchaseVo Vo
        {
            get => _vo;
            set
            {
                _vo = value;
                Name.text = value.Name;
                // The price shown is the pack's LocalizedCurrency string rather than the numeric
                // Price, which is used only for ordering the list.
                Price.text = value.LocalizedCurrency;
                Reward.text = value.Reward.Amount + "<sprite name=coin_shop>";
                Icon.sprite = value.Thumbnail;
            }
        }

        public void OnPurchaseItem()
        {
            dispatcher.Dispatch(PurchasingEvent.Started);
        }
    }
}
