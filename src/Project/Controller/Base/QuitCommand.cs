/*
 * Runs on SystemEvent.Quit and asks for confirmation through "ConfirmPanel", showing the localized
 * "AreYouSure" text, before closing the app.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class QuitCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void Execute()
        {
            // Application.Quit runs only inside OnConfirm, so nothing closes until the player
            // confirms.
            ConfirmPanelVo vo = new ConfirmPanelVo
            {
                Name = "ConfirmPanel",
                NotCancellable = true,
                Description = localizationService.GetText("AreYouSure"),
                OnConfirm = () => { Application.Quit(); },
            };

            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }
    }
}
