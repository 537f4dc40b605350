/*
 * Gun shop screen view that dispatches ShopScreenEvent.Back from its back button or from the
 * Escape key, which it checks every frame, and holds a panel descriptor through vo.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.Manager.Bundle;
using JetBrains.Annotations;
using Assets.Scripts.Core.View;
using UnityEngine;

namespace Assets.Scripts.Project.View.GunShop
{
    public class GunShopScreenView : CoreView, IPanelView
    {
        public void OnBack()
        {
            dispatcher.Dispatch(ShopScreenEvent.Back);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBack();
            }
        }

        #region IPanelView implementation

        public IPanelVo vo { get; set; }

        #endregion

    }
}
