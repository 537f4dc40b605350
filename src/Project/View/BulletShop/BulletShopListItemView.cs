/*
 * Shows one bullet pack and raises Buy when its purchase button is pressed. Assigning Vo stores
 * the pack and writes its price, reward and thumbnail into the UI. IconTexture offers another way
 * to set the icon from a raw texture.
 */
using Assets.Scripts.Project.Model.Purchase;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.BulletShop
{
    public class BulletShopListItemView : EventView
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
                // TextMeshPro renders the sprite tag inline, so a price of 150 reads as "150"
                // followed by the coin icon.
                Price.text = value.Price + "<sprite name=coin_yellow>";
                Reward.text = value.Reward.Amount + "<sprite name=bullet>";
                Icon.sprite = value.Thumbnail;
            }
        }

        public Texture2D IconTexture
        {
            set
            {
                // The sprite covers the whole texture, pivots at its bottom-left corner and uses
                // 32 pixels per unit. The Image is then resized to that sprite's native size.
                Icon.sprite = Sprite.Create(value,
                    new Rect(0.0f, 0.0f, value.width, value.height),
                    new Vector2(0, 0), 32.0f);
                Icon.SetNativeSize();
            }
        }

        public void OnPurchaseItem()
        {
            dispatcher.Dispatch(BulletShopEvent.Buy);
        }
    }
}
