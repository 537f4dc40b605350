/*
 * Takes a copy of the player's settings when the settings panel registers. On Back it compares
 * that copy with the current settings and sends ServerEvent.ChangeSettings only if one of the five
 * compared fields differs, then navigates back. On registration it also sends an empty element
 * list to the top bar and fills in the user id and version labels. It then hides the debug button.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Settings
{
    public class SettingsPanelMediator : EventMediator
    {
        SettingsVo _firstSettings;

        [Inject] public SettingsPanelView view { get; set; }

        [Inject] public ITrackingService trackingService { get; set; }

        [Inject] public IPlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(SettingsPanelEvent.Back, OnBack);
            // An empty array is passed as the list of top bar elements to update.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[] { });
            view.UserId.text = "User: " + playerModel.Settings.UserId;
            view.Version.text = "Version: " + Application.version;
            view.DebugButton.SetActive(false);

            // Set Settings
            _firstSettings = new SettingsVo();
            _firstSettings.Quality = playerModel.Settings.Quality;
            _firstSettings.Effects = playerModel.Settings.Effects;
            _firstSettings.Language = playerModel.Settings.Language;
            _firstSettings.Music = playerModel.Settings.Music;
            _firstSettings.RemoveAds = playerModel.Settings.RemoveAds;
        }

        private void OnBack(IEvent payload)
        {
            // The comparison must run before the screen change. A ChangeSettings request is sent
            // only when a value actually changed.
            if (IsSettingsChanged())
                dispatcher.Dispatch(ServerEvent.ChangeSettings);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "Back");
        }

        private bool IsSettingsChanged()
        {
            // The cast throws InvalidCastException unless the runtime Settings object is a
            // SettingsVo. Fields other than these five, such as UserId, are not compared.
            var current = (SettingsVo) playerModel.Settings;
            if (_firstSettings.Music != current.Music)
                return true;
            if (_firstSettings.Quality != current.Quality)
                return true;
            if (_firstSettings.Effects != current.Effects)
                return true;
            if (_firstSettings.Language != current.Language)
                return true;
            if (_firstSettings.RemoveAds != current.RemoveAds)
                return true;
            return false;
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(SettingsPanelEvent.Back, OnBack);
        }
    }
}
