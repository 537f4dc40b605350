/*
 * Shows one shop item and reports clicks as events. Setting Vo fills in the name and thumbnail and
 * dispatches ShopItemEvent.Update, and the buy and upgrade handlers dispatch a button sound before
 * the action. The file also defines the descriptor that names the gun shop panel.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Item;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.GunShop
{
    public class GunShopListItemView : EventView
    {
        public TextMeshProUGUI Name;
        public TextMeshProUGUI SoftPrice;
        public TextMeshProUGUI HardPrice;
        public GameObject Block;
        public GameObject UpgradeButton;
        public GameObject BuyButton;
        public Image Thumbnail;

        private ItemVo _vo;
        public ItemVo Vo
        {
            get { return _vo; }
            set
            {
                _vo = value;
                // The value is stored before its fields are read, so a null value is kept and then
                // throws here.
                Name.text = value.MetaKey;

                Thumbnail.sprite = value.Asset.Thumbnail;

                dispatcher.Dispatch(ShopItemEvent.Update);
            }
        }

        public void OnPurchaseItem()
        {
            dispatcher.Dispatch(ShopItemEvent.EffectSound, "button");
            dispatcher.Dispatch(ShopItemEvent.Buy);
        }

        public void OnUpgradeItem()
        {
            dispatcher.Dispatch(ShopItemEvent.EffectSound, "button");
            dispatcher.Dispatch(ShopItemEvent.Upgrade);
        }
    }

    public class GunShopPanelVo : IPanelVo
    {
        public string Name
        {
            get
            {
                // Fixed name that identifies the gun shop panel.
                return "GunShopPanel";
            }
        }

        public bool NotCancellable { get; set; }
    }
}
