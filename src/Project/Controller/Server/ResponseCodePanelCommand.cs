/*
 * Turns a server response code, passed as the event data, into a blocking alert. Only
 * ResponseCodes.ConnectedFromAnotherDevice has a message, and confirming the alert quits the
 * application.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ResponseCodePanelCommand : EventCommand
    {
        public ResponseCodePanelCommand()
        {
        }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void Execute()
        {
            int responseCode = (int) evt.data;
            string message = string.Empty;

            // Every other code leaves the message empty and returns below without opening any
            // panel.
            if (responseCode == ResponseCodes.ConnectedFromAnotherDevice)
            {
                message = "This account used from another device. Please close the game";
            }

            if (message == string.Empty)
            {
                return;
            }

            ConfirmPanelVo vo = new ConfirmPanelVo()
            {
                Name = "AlertPanel",
                NotCancellable = true,
                Title = localizationService.GetText("ConnectionLost"),
                Description = message,
                ButtonLabel = localizationService.GetText("Ok"),
                OnConfirm = delegate ()
                {
                    // Application.Quit is ignored when running in the Unity editor.
                    Application.Quit();
                }
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }
    }
}
