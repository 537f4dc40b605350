/*
 * Brings up the lobby: shows the loading screen, saves the game when the player model marks a new
 * user, then switches to the lobby screen, all synchronously within Execute.
 */
using Assets.Scripts.Project.Model.Player;

namespace Assets.Scripts.Project.Controller.Lobby
{
    using UnityEngine;
    using strange.extensions.command.impl;
    using strange.extensions.context.api;

    using Assets.Scripts.Core.Manager.Screen;
    using Assets.Scripts.Project.Model.Team;
    using Assets.Scripts.Core.Manager.Bundle;
    using Assets.Scripts.Core.Events;
    
    public class InitializeLobbyCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IBundleModel bundleModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");

            // Only new users cause a save here; existing players go straight on to the lobby
            // screen.
            if (playerModel.IsNewUser)
            {
                dispatcher.Dispatch(BaseGameEvent.SaveGame);
            }
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LobbyScreen");
        }
    }
}
