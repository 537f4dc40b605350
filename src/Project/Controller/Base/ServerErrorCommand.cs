/*
 * Shows an alert whose text is the localized string keyed by the error code's name, with the code
 * taken from the event data. It is bound to SystemEvent.ServerError.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class ServerErrorCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void Execute()
        {
            // For example, ErrorCode.NoConnection looks up the text key "NoConnection".
            ErrorCode code = (ErrorCode)evt.data;
            ConfirmPanelVo vo = new ConfirmPanelVo
            {
                Name = "AlertPanel",
                Description = localizationService.GetText(code.ToString()),
                OnConfirm = () =>
                {
                    // Quits on confirm only for the enum's default (zero) value and NoConnection;
                    // any other code leaves the app running.
                    if (code == default(ErrorCode) || code == ErrorCode.NoConnection)
                    {
                        Application.Quit();
                    }
                }
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }
    }
}
