/*
 * On GamePlayEvent.Map, switches to "MapScreen" by dispatching ScreenEvent.ChangeScreen with that
 * screen name.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    public class MapCommand : EventCommand
    {
        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "MapScreen");
        }
    }
}
