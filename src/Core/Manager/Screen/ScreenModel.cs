/*
 * Holds shared state for screen navigation and for the texts and callbacks of a generic dialog
 * panel. The screen manager writes Current and Previous. Screens listed in IgnoreHistory are never
 * stored as Previous, so "Back" skips over them.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Screen
{
    public class ScreenModel : IScreenModel
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [PostConstruct]
        public void OnPostConstruct()
        {
            // Filled in PostConstruct, after injection; IgnoreHistory is null before that.
            IgnoreHistory = new List<string>();
            IgnoreHistory.Add("LoadingScreen");
            IgnoreHistory.Add("BulletShopScreen");
            IgnoreHistory.Add("CoinShopScreen");
            IgnoreHistory.Add("TrooperScreen");
            IgnoreHistory.Add("SettingsScreen");
        }

        public string Current { get; set; }

        public string Previous { get; set; }

        public bool RateUsAdviced { get; set; }

        public PanelCallback OnConfirm { get; set; }

        public PanelCallback OnCancel { get; set; }

        public string Title { get; set; }

        public List<string> IgnoreHistory { get; set; }

        public string Description { get; set; }

        public string ButtonLabel { get; set; }

        public string ButtonIcon { get; set; }

        public bool ShowCoin { get; set; }

        public string Icon { get; set; }

        public bool LoadLevel { get; set; }

        public string CancelButtonLabel { get; set; }

        public Sprite Sprite { get; set; }

        /// <summary>
        /// Sets both callbacks to a no-op rather than null, so they can be invoked without a null
        /// check.
        /// </summary>
        public void ClearCallbacks()
        {
            OnConfirm = DoNothing;
            OnCancel = DoNothing;
        }

        private static void DoNothing()
        {
        }
    }
}
