using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// Answers the rate-us panel. A rating of MinStoreRate or more opens the game's store page;
    /// any rating marks the advice as given. Either answer closes the panel.
    /// </summary>
    public class RateUsPanelMediator : EventMediator
    {
        private const int MinStoreRate = 4;

        [Inject]
        public RateUsPanelView view { get; set; }

        [Inject]
        public IScreenModel screenModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(RateUsPanelEvent.Rate, OnRate);
            view.dispatcher.AddListener(RateUsPanelEvent.Cancel, OnCancel);
        }

        private void OnRate(IEvent payload)
        {
            screenModel.RateUsAdviced = true;

            if (view.Rate >= MinStoreRate)
            {
                Application.OpenURL("market://details?id=" + Application.identifier);
            }

            Destroy(gameObject);
        }

        private void OnCancel(IEvent payload)
        {
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(RateUsPanelEvent.Rate, OnRate);
            view.dispatcher.RemoveListener(RateUsPanelEvent.Cancel, OnCancel);
        }
    }
}
