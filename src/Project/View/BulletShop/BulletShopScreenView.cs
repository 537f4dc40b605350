/*
 * Lists bullet packs by reusing the Container's pre-placed children instead of instantiating new
 * ones. OnCreateList hides every child, sorts the packs by ascending price, and binds each pack to
 * the next child in order. Back, from the button or the Escape key, dispatches a "button" sound
 * event followed by Back.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Services.Vo;
using Facebook.Unity;
using JetBrains.Annotations;
using Newtonsoft.Json;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Screen = UnityEngine.Screen;

namespace Assets.Scripts.Project.View.BulletShop
{
    public class BulletShopScreenView : EventView
    {
        public GameObject ListItemTemplate;
        public RectTransform Container;
        /// <summary>
        /// This is the index of the next Container child to fill. ClearList resets it to zero,
        /// while AddItem on its own keeps appending.
        /// </summary>
        private int _index = 0;

        public string ServerUrl { get; set; }
        public string InstanceKey { get; set; }


        public void OnCreateList(List<PurchaseVo> bulletItems)
        {
            ClearList();
            // Prices of 300, 100 and 200 come out as 100, 200, 300. List.Sort is unstable, so
            // packs with equal prices may swap places.
            bulletItems.Sort(
                delegate(PurchaseVo vo, PurchaseVo purchaseVo)
                {
                    if (vo.Price < purchaseVo.Price)
                    {
                        return -1;
                    }
                    else if (vo.Price > purchaseVo.Price)
                    {
                        return 1;
                    }

                    return 0;
                }
            );
            for (var i = 0; i < bulletItems.Count; i++)
            {
                AddItem(bulletItems[i]);
            }
        }

        public void AddItem(PurchaseVo purchaseVo)
        {
            // The Container needs at least as many children as there are packs, each carrying a
            // BulletShopListItemView. GetChild throws once _index passes the last child.
            var item = Container.GetChild(_index).GetComponent<BulletShopListItemView>();
            item.Vo = purchaseVo;
            item.gameObject.SetActive(true);
            _index++;
        }

        public void ClearList()
        {
            _index = 0;
            // Enumerating a Transform visits only its direct children, and each one is hidden
            // until a pack is bound to it.
            foreach (RectTransform child in Container)
            {
                child.gameObject.SetActive(false);
            }
        }

        public void OnBack()
        {
            dispatcher.Dispatch(PurchaseScreenEvent.EffectSound, "button");
            dispatcher.Dispatch(PurchaseScreenEvent.Back);
        }

        [UsedImplicitly]
        private void Update()
        {
            // Update polls the key every frame, and Android's back button also arrives as Escape.
            if (Input.GetKeyDown((KeyCode.Escape)))
            {
                OnBack();
            }
        }
    }
}
