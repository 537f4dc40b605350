/*
 * Opens an alert panel with the localized "NewVersion" text; confirming sends the player to the
 * app's store page. ServerContext runs it once, on SystemEvent.CheckVersion.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class CheckVersionCommand : EventCommand 
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void Execute()
        {
            ConfirmPanelVo vo = new ConfirmPanelVo
            {
                Name = "AlertPanel",
                Description = localizationService.GetText("NewVersion"),
                OnConfirm = OnConfirm
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }


        private void OnConfirm()
        {
            // Application.identifier is the running app's bundle id, so the market link opens this
            // app's own listing.
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
    }
}
