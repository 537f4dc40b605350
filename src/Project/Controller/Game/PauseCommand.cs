/*
 * On GamePlayEvent.Pause, switches to "PauseScreen" by dispatching ScreenEvent.ChangeScreen; only
 * the screen changes here.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    public class PauseCommand : EventCommand
    {
        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "PauseScreen");
        }
    }
}
