/*
 * Shows coin packs in the Container's pre-placed children. Each AddItem binds the next child in
 * order and makes it visible. Back, from the button or the Escape key, dispatches a "button" sound
 * event followed by Back.
 */
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Services.Vo;
using Facebook.Unity;
using JetBrains.Annotations;
using Newtonsoft.Json;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Screen = UnityEngine.Screen;

namespace Assets.Scripts.Project.View.CoinShop
{
    public class CoinShopScreenView : EventView
    {
        public RectTransform Container;
        private int _index = 0;

        public void AddItem(PurchaseVo purchaseVo)
        {
            // The Container needs at least as many children as there are packs, each with a
            // CoinShopListItemView. _index only ever grows, so slots are filled from the first
            // child onward.
            var item = Container.GetChild(_index).GetComponent<CoinShopListItemView>();
            item.Vo = purchaseVo;
            item.gameObject.SetActive(true);
            _index++;
        }

        public void OnBack()
        {
            dispatcher.Dispatch(CoinShopScreenEvent.EffectSound, "button");
            dispatcher.Dispatch(CoinShopScreenEvent.Back);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (Input.GetKeyDown((KeyCode.Escape)))
            {
                OnBack();
            }
        }
    }
}
