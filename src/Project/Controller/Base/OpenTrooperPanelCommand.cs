/*
 * Opens the trooper panel by dispatching ScreenEvent.OpenPanel with a new TrooperPanelVo on every
 * run.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.View.Trooper;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class OpenTrooperPanelCommand : EventCommand
    {
        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new TrooperPanelVo());
        }
    }
}
