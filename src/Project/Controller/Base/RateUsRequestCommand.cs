/*
 * Opens the panel named "RateUsPanel" through ScreenEvent.OpenPanel. The vo carries only the name,
 * with no description or confirm callback set.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class RateUsRequestCommand : EventCommand
    {
        public override void Execute()
        {
            ConfirmPanelVo vo = new ConfirmPanelVo
            {
                Name = "RateUsPanel",
            };

            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }

        
    }
}
