/*
 * Drives a button that opens "OtherGamesScreen". The button is deactivated when the OtherGames
 * config flag is false. Clicking it requests the screen change and destroys the button.
 */
using Assets.Scripts.Core.Enums;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Service.Config;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.View.OtherGames
{
    public class OtherGamesButtonMediator : EventMediator
    {
        [Inject]
        public OtherGamesButtonView view { get; set; }

        [Inject]
        public IConfigService configService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(OtherGamesButtonEvent.Click, OnClick);
            // The config key is the enum member's name as a string.
            if (!configService.GetBoolValue(BaseConfigKey.OtherGames.ToString()))
            {
                gameObject.SetActive(false);
            }
        }

        private void OnClick(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "OtherGamesScreen");
            // ScreenManagerMediator loads screens asynchronously, so the button is gone before the
            // new screen appears.
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(OtherGamesButtonEvent.Click, OnClick);
        }
    }
}
